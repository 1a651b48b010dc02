/*
 * Shows a Xamarin.Forms page whose bindings run against an EditPasswordViewModel built with this
 * page's Navigation.
 */
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        /// <summary>
        /// Holds the same instance the constructor sets as BindingContext.
        /// </summary>
        private EditPasswordViewModel vm;

        public ChangePasswordPage()
        {
            InitializeComponent();
            this.BindingContext = vm = new EditPasswordViewModel(Navigation);
        }
    }
}
