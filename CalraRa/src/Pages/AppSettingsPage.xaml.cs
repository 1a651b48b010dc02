/*
 * Settings page that builds its compiled XAML layout, then binds it to a new AppSettingsViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.Shared.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSettingsPage : ContentPage
    {
        private AppSettingsViewModel vm;
        /// <summary>
        /// Returns the cached view model, else caches BindingContext cast as AppSettingsViewModel,
        /// which is null for any other type.
        /// </summary>
        private AppSettingsViewModel ViewModel => vm ?? (vm = BindingContext as AppSettingsViewModel);

        public AppSettingsPage()
        {
            InitializeComponent();
            BindingContext = vm = new AppSettingsViewModel();
        }
    }
}
