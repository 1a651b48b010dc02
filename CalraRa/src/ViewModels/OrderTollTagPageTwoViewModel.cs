/*
 * Collects the second step of a toll tag order and hands everything on to the third page. The plan
 * name and ID arrive from step 1 through the constructor. GetAccountDetailsCommand fills in the
 * registration and keeps the account's payment type. The vehicle class list, its selection and the
 * contact details come from the VehicleClassViewModel base. NextPageCommand runs IsValid first and
 * only then pushes OrderTollTagThreePage with the plan, contact details, cleaned registration,
 * chosen class, the access and EV flags, and the payment type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.ViewModels.Tolling;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Step 2 of ordering a toll tag: the vehicle, car park access, the EV declaration and the
    /// delivery address (prefilled from the account).
    /// </summary>
    public class OrderTollTagPageTwoViewModel : VehicleClassViewModel
    {
        readonly string planName;
        readonly int planID;
        /// <summary>
        /// Payment type of the account, passed unchanged to step 3; it stays 0 until the account
        /// details callback sets it.
        /// </summary>
        int accountPaymentTypeID;

        string vehicleRegistration = "";
        public string VehicleRegistration
        {
            get => vehicleRegistration;
            set => SetProperty(ref vehicleRegistration, value);
        }

        /// <summary>
        /// Fixed at true and never changed by this class.
        /// </summary>
        public bool ShowOffStreetParking { get; } = true;

        bool isOffStreetParking;
        public bool IsOffStreetParking
        {
            get => isOffStreetParking;
            set => SetProperty(ref isOffStreetParking, value);
        }

        bool acceptEVTermsConditions;
        public bool AcceptEVTermsConditions
        {
            get => acceptEVTermsConditions;
            set => SetProperty(ref acceptEVTermsConditions, value);
        }

        public ICommand GetAccountDetailsCommand => new Command(async () => await GetAccountDetails(details =>
        {
            // Overwrites whatever registration is already in the field with the one held on the
            // account.
            VehicleRegistration = details.vrn;
            accountPaymentTypeID = details.paymentInfo.paymentTypeID;
        }));
        /// <summary>
        /// There is no separate EV terms route; the toll tag order terms are shown.
        /// </summary>
        public ICommand ShowEVTermsConditionsCommand => new Command(async () => await ShowTerms(() => RestService.Shared.Tolling_GetTermsAndConditions()));
        public ICommand NextPageCommand => new Command(async () => await NextPage());

        public OrderTollTagPageTwoViewModel(INavigation navigation, string planName, int planID, bool offStreetParkingSelected) : base(navigation)
        {
            Title = "Order Tag";
            this.planName = planName;
            this.planID = planID;
            // Carries step 1's car park access choice, so the toggle starts in that state.
            IsOffStreetParking = offStreetParkingSelected;
        }

        async Task NextPage()
        {
            if (!IsValid())
                return;

            // IsValid has already rejected a SelectedIndex below 0, so the index points into
            // VehicleClasses here.
            var vehicleClass = VehicleClasses[SelectedIndex];
            // The registration is trimmed and upper-cased before it is passed on, so " ab12 cde "
            // becomes "AB12 CDE".
            await Navigation.PushAsync(new OrderTollTagThreePage(planName, planID, ContactDetails, VehicleRegistration.Trim().ToUpper(),
                vehicleClass.vehicleClassID, vehicleClass.vehicleDescription, IsOffStreetParking, AcceptEVTermsConditions, accountPaymentTypeID));
        }

        /// <summary>
        /// Checks presence only; the first missing field is reported.
        /// </summary>
        bool IsValid()
        {
            // Whitespace-only registrations fail here. The contact fields below use IsNullOrEmpty,
            // so a mobile, email or address made only of spaces passes.
            if (string.IsNullOrWhiteSpace(VehicleRegistration))
            {
                ShowTimedPopupError("vehicle registration is required");
                return false;
            }
            if (SelectedIndex < 0)
            {
                ShowTimedPopupError("vehicle class is required");
                return false;
            }
            if (string.IsNullOrEmpty(ContactDetails.mobile))
            {
                ShowTimedPopupError("mobile number is required");
                return false;
            }
            if (string.IsNullOrEmpty(ContactDetails.email))
            {
                ShowTimedPopupError("email address is required");
                return false;
            }
            if (string.IsNullOrEmpty(ContactDetails.addressLine1))
            {
                ShowTimedPopupError("address is required");
                return false;
            }
            return true;
        }
    }
}
