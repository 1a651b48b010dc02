/*
 * Sets up the auto top-up preference page by creating its view model with the page's navigation,
 * binding it, and running the view model's load command at construction.
 */
using CalraRa.Controls;
using CalraRa.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoTopupPreferencePage : ContentPage
    {
        AutoTopupPreferenceViewModel vm;

        public AutoTopupPreferencePage()
        {
            InitializeComponent();
            // The view model is kept in vm as well as BindingContext so the next line can reach
            // its load command.
            BindingContext = vm = new AutoTopupPreferenceViewModel(Navigation);
            vm.OnPageLoadCommand.Execute(false);
        }
    }
}
