/*
 * Reusable content view whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationRequiredDetailsView : ContentView
    {
        public ReservationRequiredDetailsView()
        {
            // Builds the XAML-defined child elements before anything uses them.
            InitializeComponent();
        }
    }
}
