/*
 * Code-behind for a XAML-compiled content view; the constructor builds its children through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsConditionsView : ContentView
    {
        public TermsConditionsView()
        {
            InitializeComponent();
        }
    }
}
