/*
 * Builds the list of payment methods for one parking purchase and works out the amount to charge.
 * The page sets the public properties (zone, duration, registration, SMS option, price and the
 * chosen payment type) before OnPageLoad runs. OnPageLoad fills the options from the zone and from
 * the card and phone payment helpers. When a card is picked, CheckAndApplyCardServiceFee asks the
 * server for a card fee and folds it into TotalPrice. NextPage then carries TotalPrice, not price,
 * to ParkVehiclePage2 together with the rest of the order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.Shared.Models.Parking.Request;
using CalraRa.Shared.Models.Payment;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels.Parking
{
    /// <summary>
    /// Lists the ways to pay for the parking chosen on ParkVehiclePage1 and adds the card service
    /// fee when a card option is picked. paymentTypeID: 1 wallet, 2 stored card, 3 new card,
    /// 4 Google Pay, 5 Apple Pay (as ParkVehicleTwoViewModel reads it).
    /// </summary>
    public class ParkingPaymentOptionViewModel : ViewModelBase
    {
        public ZoneExtendedDetails zone { get; set; }
        public string durationName { get; set; }
        public string durationValue { get; set; }
        public string vehicleRegistration { get; set; }
        public bool smsExpiry { get; set; }
        public string mobileNumber { get; set; }
        /// <summary>
        /// Base price of the parking before any card fee; both OnPageLoad and the fee check rebuild
        /// TotalPrice from it.
        /// </summary>
        public decimal price { get; set; }
        public int friendID { get; set; }
        public int paymentTypeID { get; set; }
        /// <summary>
        /// Filled by OnPageLoad from what AddCardOptions returns, and passed to step 2 with the
        /// payment type.
        /// </summary>
        public int storedCardID { get; set; }

        public ObservableRangeCollection<CustomPaymentOption> CustomPaymentOptionsCollection { get; set; } = new ObservableRangeCollection<CustomPaymentOption>();

        bool showServiceFee;
        string serviceFeeText = "";
        decimal totalPrice;

        public bool ShowServiceFee
        {
            get { return showServiceFee; }
            set { SetProperty(ref showServiceFee, value); }
        }

        public string ServiceFeeText
        {
            get { return serviceFeeText; }
            set { SetProperty(ref serviceFeeText, value); }
        }

        public decimal TotalPrice
        {
            get { return totalPrice; }
            set { SetProperty(ref totalPrice, value); }
        }

        public ICommand NextPageCommand => new Command(async () => await NextPage());

        public ParkingPaymentOptionViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Payment Option";
        }

        public async Task OnPageLoad()
        {
            try
            {
                IsBusy = true;
                // Starts the total at the base price, with no fee.
                TotalPrice = price;

                List<CustomPaymentOption> items = new List<CustomPaymentOption>();

                // The wallet entry is added only when the zone accepts account credit, and it goes
                // in ahead of the card and phone options.
                if (zone.paymentOptions.accountCredit)
                {
                    items.Add(new CustomPaymentOption { title = "Wallet", subtitle = "Pay using funds from wallet", paymentTypeID = (int)CustomPaymentOptionType.StoredCredit, image = "wallet", type = CustomPaymentOptionType.StoredCredit });
                }

                storedCardID = await PaymentOptions.AddCardOptions(items, "Pay once with a new card");

                PaymentOptions.AddPhonePayOption(items, "Pay");

                // A single ReplaceRange swaps the whole list into the bound collection, so
                // reloading replaces the options instead of adding to them.
                CustomPaymentOptionsCollection.ReplaceRange(items);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks the server whether the zone charges a fee for card payments and shows the total
        /// with it; without a fee the total is the price.
        /// </summary>
        public async void CheckAndApplyCardServiceFee()
        {
            try
            {
                IsBusy = true;
                // Both resets come before the server call, so each run starts from price and a fee
                // does not stack: a price of 5.00 with a fee of 0.30 gives 5.30 on every run, not
                // 5.60 on the second.
                TotalPrice = price;
                ShowServiceFee = false;

                var response = await RestService.Shared.Parking_CardPayment_ExtraCharge(new CardPaymentExtraChargeRequest { zoneID = zone.zone.zoneID, amount = price });
                // On a failed status the alert is shown and the total stays at the base price,
                // with the fee line hidden.
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
                else if (response.extraChargeInfo.extraChargeRequired)
                {
                    TotalPrice = price + response.extraChargeInfo.extraChargeAmount;
                    ServiceFeeText = $"Includes card service fee of {CurrencyFormatter.OutputToCurrency(response.extraChargeInfo.extraChargeAmount)}";
                    ShowServiceFee = true;
                }
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task NextPage()
        {
            // TotalPrice is sent as the price, so any card fee added above is part of the amount
            // step 2 receives.
            await Navigation.PushAsync(new ParkVehiclePage2(zone, durationName, durationValue, vehicleRegistration,
                smsExpiry, mobileNumber, TotalPrice, friendID, paymentTypeID, storedCardID));
        }
    }
}
