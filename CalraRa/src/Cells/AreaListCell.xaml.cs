/*
 * Content view whose layout is defined in its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaListCell : ContentView
    {
        public AreaListCell()
        {
            // Builds the XAML-defined children, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
