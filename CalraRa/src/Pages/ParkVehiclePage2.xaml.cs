/*
 * Builds the second parking step by copying the zone, duration, vehicle, SMS, price and payment
 * choices from the caller into a new view model, then binding the page to it.
 */
using CalraRa.Models;
using CalraRa.Shared.Models.Payment;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkVehiclePage2 : ContentPage
    {
        ParkVehicleTwoViewModel vm;

        public ParkVehiclePage2(ZoneExtendedDetails zone, string durationName, string durationValue, string vrn, bool sms, string mobileNumber, decimal price, int friendID,int paymentTypeID = (int)CustomPaymentOptionType.StoredCredit, int storedCardID = 0)
        {
            InitializeComponent();
            vm = new ParkVehicleTwoViewModel(this.Navigation);
            vm.zone = zone;
            vm.durationName = durationName;
            vm.durationValue = durationValue;
            vm.vehicleRegistration = vrn;
            vm.smsExpiry = sms;
            vm.mobileNumber = mobileNumber;
            // int.Parse throws on text that isn't a whole number; for example, "0" sets false and
            // "60" sets true.
            vm.HasDurations = int.Parse(durationValue) > 0;
            vm.price = price;
            vm.friendID = friendID;
            vm.paymentTypeID = paymentTypeID;
            vm.storedCardID = storedCardID;
            // Runs only after paymentTypeID and storedCardID are assigned, so it sees the caller's
            // payment choice before binding.
            vm.PaymentTypeSelected();
            BindingContext = vm;
        }
       
    }
}
