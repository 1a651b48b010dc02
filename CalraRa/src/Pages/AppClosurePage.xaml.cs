/*
 * Shows an app-closure notification whose view model gets this page's navigation and the response,
 * then becomes the binding context.
 */
using CalraRa.Shared.Models.AppClosure.Response;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppClosurePage : ContentPage
    {
        AppClosureViewModel vm;
        public AppClosurePage(AppClosureNotificationResponse responseClass)
        {
            InitializeComponent();
            vm = new AppClosureViewModel(Navigation,responseClass);
            BindingContext = vm;            
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button never
            // leaves this page.
            return true;
        }       
    }
}
