/*
 * Code-behind for a content view whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeReservationRequiredDetailsView : ContentView
    {
        public BikeReservationRequiredDetailsView()
        {
            // Builds the view's children from its XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
