/*
 * Shows the payment choices for a parking booking and passes the chosen one to
 * ParkingPaymentOptionViewModel. The booking constructor copies the zone, duration, vehicle, SMS,
 * price and friend values into a new view model, then binds it. Options load when the page
 * appears, and each radio selection sets the payment type and the total.
 */
using CalraRa.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages.Parking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingPaymentOptionPage : ContentPage
    {
        ParkingPaymentOptionViewModel vm;

        public ParkingPaymentOptionPage()
        {
            InitializeComponent();
        }

        public ParkingPaymentOptionPage(Models.ZoneExtendedDetails zone, string durationName, 
            string durationValue, string vehicleRegistration, bool sms, string mobileNumber, decimal price, int friendID)
        {
            InitializeComponent();

            // The view model is filled before it becomes the BindingContext, so bindings first see
            // the set values.
            vm = new ParkingPaymentOptionViewModel(Navigation);
            vm.zone = zone;
            vm.durationName = durationName;
            vm.durationValue = durationValue;
            vm.vehicleRegistration = vehicleRegistration;
            vm.smsExpiry = sms;
            vm.mobileNumber = mobileNumber;
            vm.price = price;
            vm.friendID = friendID;
            BindingContext = vm;
            // Next stays disabled until a payment option is checked.
            btnNext.IsEnabled = false;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Loading only when the collection is empty stops a return to this page from loading
            // the options again.
            if(vm.CustomPaymentOptionsCollection.Count == 0)
            {
                await vm.OnPageLoad();
            }
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (!(sender is RadioButton rb))
                return;
            // A button losing its check also raises this event, so only the newly checked option
            // sets the payment type.
            if (!rb.IsChecked)
                return;
            btnNext.IsEnabled = true;

            // The radio Value must hold a boxed int, or this cast throws.
            var id = (int)rb.Value;
            vm.paymentTypeID = id;

            // Type 1 takes the plain price with no service fee; any other ID leaves the fee to the
            // view model.
            if(id == 1)
            {
                vm.TotalPrice = vm.price;
                vm.ShowServiceFee = false;
            }
            else
            {
                vm.CheckAndApplyCardServiceFee();
            }
        }
    }
}
