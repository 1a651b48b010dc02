/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneInformationOverlay : ContentView
    {
        public ZoneInformationOverlay()
        {
            // Builds the XAML-declared content; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
