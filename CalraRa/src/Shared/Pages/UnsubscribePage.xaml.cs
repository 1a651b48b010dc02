/*
 * Code-behind for an unsubscribe page that loads its compiled XAML and binds it to a view model.
 */
using CalraRa.Shared.ViewModels.Unsubscribe;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Shared.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsubscribePage : ContentPage
    {
        UnsubscribeViewModel vm;

        public UnsubscribePage()
        {
            InitializeComponent();

            // The view model gets this page's Navigation, and the field keeps a typed reference to
            // it.
            BindingContext = vm = new UnsubscribeViewModel(Navigation);
        }
    }
}
