/*
 * Shows a parking success screen with a caller-supplied title and subtitle, bound to a view model
 * that uses this page's navigation, and sends the hardware back button to that view model's home
 * navigation command.
 */
namespace CalraRa.Pages {

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HubParkingSuccessPage : global::Xamarin.Forms.ContentPage {
        
        private global::CalraRa.ViewModels.HubParkingSuccessViewModel vm;
        
        public HubParkingSuccessPage(string title, string subtitle = "") {
            this.InitializeComponent();

            vm = new ViewModels.HubParkingSuccessViewModel(Navigation);

            lblTitle.Text = title;
            lblSubtite.Text = subtitle;
            BindingContext = vm;
        }

        protected override bool OnBackButtonPressed()
        {
            vm.NavigateHomePageCommand.Execute(false);

            // Returning true consumes the back press, so the default page pop does not run
            // alongside the command's navigation.
            return true;
        }
    }
}
