/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using CalraRa.Controls;
using CalraRa.Converters;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationPaymentOptionsView : ContentView
    {
        public ReservationPaymentOptionsView()
        {
            // Builds the controls declared in the XAML, so named elements are not usable before
            // this call.
            InitializeComponent();
        }
    }
}
