/*
 * The constructor takes the validated selection from the first step, formats its total once and
 * wraps each offered ancillary service so the page can switch it on. ConfirmSelection rebuilds the
 * product selections from that response, adds every switched-on service, and sends both. On
 * success it pushes the page from the virtual PaymentPage, carrying the confirmed reservation ID
 * and total. details and currencySymbol are passed through untouched for that page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Models.Reservation;
using CalraRa.Pages;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Second booking step: shows the validated selection, lets the user add ancillary services,
    /// confirms the reservation and opens the payment page.
    /// </summary>
    public class BookingViewModel2 : ViewModelBase
    {
        /// <summary>
        /// Protected so a subclass's PaymentPage can hand the same area details and currency on.
        /// </summary>
        protected AreaDetails details;
        protected string currencySymbol;

        public BookingViewModel2(INavigation navigation, ProductSelectionResponse prod, string productName, AreaDetails _details, string _currencySymbol) : base(navigation)
        {
            SelectionResponse = prod;
            ProductName = productName;
            details = _details;
            currencySymbol = _currencySymbol;
            // Uses the same "##.00" format as the first step and the first step's total; switching
            // services on does not change this text.
            Price = currencySymbol + " " + ((decimal)prod.totalPrice).ToString("##.00");
            // Each wrapper supplies the IsSelected flag that ConfirmSelection filters on.
            AncillaryServices = prod.ancillaryServices.Select(x => new SelectableItem<AncillaryService>(x)).ToList();
            Title = "Booking 2/3";
        }

        public ProductSelectionResponse SelectionResponse { get; }

        public string ProductName { get; }

        public string Price { get; }

        public List<SelectableItem<AncillaryService>> AncillaryServices { get; }

        public ICommand ConfirmSelectionCommand => new Command(async () => await ConfirmSelection());

        /// <summary>
        /// The payment page that follows this step.
        /// </summary>
        protected virtual Page PaymentPage(ConfirmSelectionResponse response)
        {
            return new ReservationBookingPageThree(response.confirmedReservationID, (decimal)response.totalPrice, details.area.areaID, details, currencySymbol);
        }

        async Task ConfirmSelection()
        {
            // A second tap while a confirmation is in flight is dropped, so only one reservation
            // request is sent at a time.
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                // Each product is rebuilt field by field from the validated response, so the
                // server confirms exactly the areas, dates, quantities and promocodes it priced.
                var products = SelectionResponse.products.Select(x => x.productDetails)
                    .Select(x => new ProductSelection(x.areaID, x.productID, x.quantity, x.from, x.to, x.promoCode, x.references)).ToList();
                // A switched-on service counts as accepted, terms included.
                var services = AncillaryServices.Where(x => x.IsSelected)
                    .Select(x => new AncillaryServiceSelection(x.Item.serviceID, true, string.Empty)).ToList();
                var response = await RestService.Shared.Reservation_ConfirmProductSelection(new ReservationConfirm(products, services));
                if (response.status.success)
                {
                    await Navigation.PushAsync(PaymentPage(response));
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }

            catch (Exception ex)
            { CrashError(ex); }

            finally
            { IsBusy = false; }
        }
    }
}
