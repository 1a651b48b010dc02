/*
 * Reusable Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeParkingPaymentOptions : ContentView
    {
        public BikeParkingPaymentOptions()
        {
            // Creates the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
