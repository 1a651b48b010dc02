/*
 * Xamarin.Forms content view whose layout is declared in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapInformationOverlayView : ContentView
    {
        public MapInformationOverlayView()
        {
            // Builds the XAML-declared children; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
