/*
 * Content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AncillaryCell : ContentView
    {
        public AncillaryCell()
        {
            // Builds the XAML-declared children before anything uses them.
            InitializeComponent();
        }
    }
}
