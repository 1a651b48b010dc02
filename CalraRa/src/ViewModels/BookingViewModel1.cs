/*
 * Three server calls run in order on page load (area details, the currency types to find the
 * symbol, then the area's products), and the first or last failure stops the load with an alert.
 * Picking a product or a start date triggers ApplyPromocodeCommand, which validates a one-item
 * selection and writes the formatted total into Price. NextPage validates again and pushes the
 * page that SummaryPage returns. From and SummaryPage are virtual, and details and currencySymbol
 * are protected, so a subclass can change the start time and the next page while reusing the
 * loaded values.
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
    /// First booking step: loads the area's details, currency and products, prices the chosen
    /// product, start date and promocode, then opens the summary page.
    /// </summary>
    public class BookingViewModel1 : ViewModelBase
    {
        Area area = new Area();
        protected AreaDetails details = new AreaDetails();
        /// <summary>
        /// Stays empty when no currency type matches, so a price reads as a leading space followed
        /// by the number.
        /// </summary>
        protected string currencySymbol = "";
        List<ProductDetails> products = new List<ProductDetails>();
        /// <summary>
        /// -1 means no product. ValidateSelection returns null while it is out of range, so no
        /// request is made.
        /// </summary>
        int selectedIndex = -1;
        /// <summary>
        /// Today has no time part, so a picked date and the default compare alike.
        /// </summary>
        DateTime dateFrom = DateTime.Today;
        string price = "";

        public BookingViewModel1(INavigation navigation, Area _area) : base(navigation)
        {
            Area = _area;
            Title = "Booking 1/3";
        }

        public Area Area
        {
            get { return area; }
            set { SetProperty(ref area, value); }
        }

        public List<ProductDetails> Products
        {
            get { return products; }
            set { SetProperty(ref products, value); }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // A new product is priced at once.
                if (SetProperty(ref selectedIndex, value))
                    ApplyPromocodeCommand.Execute(null);
            }
        }

        public DateTime DateFrom
        {
            get { return dateFrom; }
            set
            {
                // A new start date is priced again with the product already chosen. With no
                // product yet, ValidateSelection returns null without calling the server.
                if (SetProperty(ref dateFrom, value))
                    ApplyPromocodeCommand.Execute(null);
            }
        }

        /// <summary>
        /// A plain property with no change handling, so a typed code only takes effect on the next
        /// pricing: the apply command, a product or date change, or NextPage.
        /// </summary>
        public string Promocode { get; set; } = "";

        public string Price
        {
            get { return price; }
            set { SetProperty(ref price, value); }
        }

        public ICommand OnPageLoadCommand => new Command(async () => await OnPageLoad());

        public ICommand ShowDatePickerCommand => new Command(async () => await ShowDatePicker());

        public ICommand ApplyPromocodeCommand => new Command(async () => await ApplyPromocode());

        public ICommand NextPageCommand => new Command(async () => await NextPage());

        /// <summary>
        /// The start date sent with the selection.
        /// </summary>
        protected virtual DateTime From => DateFrom;

        /// <summary>
        /// The summary page that follows this step.
        /// </summary>
        protected virtual Page SummaryPage(ProductSelectionResponse response, string productName)
        {
            return new ReservationBookingPage2(response, productName, details, currencySymbol);
        }

        async Task OnPageLoad()
        {
            try
            {
                IsBusy = true;
                var detailsResponse = await RestService.Shared.Reservation_GetAreaDetailsForArea(Area.areaID);
                if (!detailsResponse.status.success)
                {
                    UserDialogs.Instance.Alert(detailsResponse.status.response);
                    return;
                }
                // Details are stored before the products are fetched, so a later failure still
                // leaves the area details and currency in place.
                details = detailsResponse.details;

                // The area's currencyID is matched to a currency type, whose text is shown before
                // each price.
                var currencyResponse = await RestService.Shared.Reservations_GetReservationCurrencyTypes();
                // FirstOrDefault yields null when no type has the area's currencyID, and
                // currencySymbol then keeps its previous value.
                var currency = currencyResponse.currencies.FirstOrDefault(x => x.typeID == details.currencyID);
                if (currency != null)
                    currencySymbol = currency.type;

                var productsResponse = await RestService.Shared.Reservation_GetProductsForArea(Area.areaID);
                if (!productsResponse.status.success)
                {
                    UserDialogs.Instance.Alert(productsResponse.status.response);
                    return;
                }
                Products = productsResponse.products;
            }

            catch (Exception ex)
            { CrashError(ex); }

            finally
            { IsBusy = false; }
        }

        /// <summary>
        /// Offers the next 30 days, written as the date entry shows them; Cancel keeps the date.
        /// </summary>
        async Task ShowDatePicker()
        {
            // Range(0, 30) gives today and the 29 following days, 30 entries in all.
            var days = Enumerable.Range(0, 30).Select(x => DateTime.Today.AddDays(x)).ToList();
            var dayTexts = days.Select(x => x.ToString("ddd, MMM d, yyyy")).ToArray();
            var choice = await UserDialogs.Instance.ActionSheetAsync("Reservation Start Date", "Cancel", null, null, dayTexts);
            // The texts are distinct per day, so the position of the chosen text maps back to its
            // date. Any answer not among them, such as cancelling, gives -1 and the date is
            // unchanged.
            var index = Array.IndexOf(dayTexts, choice);
            if (index >= 0)
                DateFrom = days[index];
        }

        /// <summary>
        /// Validates the current selection; null when no product is chosen or the request fails.
        /// </summary>
        async Task<ProductSelectionResponse> ValidateSelection()
        {
            // The upper bound also covers an index that is out of step with a reloaded, shorter
            // product list.
            if (SelectedIndex < 0 || SelectedIndex >= Products.Count)
                return null;

            var product = Products[SelectedIndex];
            // Quantity 1, start and end both set to From, and no references: one product for one
            // instant.
            var selection = new List<ProductSelection>()
            {
                new ProductSelection(Area.areaID, product.productID, 1, From, From, Promocode, new List<string>())
            };
            var response = await RestService.Shared.Reservation_ValidateProductSelection(selection);
            if (!response.status.success)
            {
                UserDialogs.Instance.Alert(response.status.response);
                return null;
            }
            // With the format "##.00", a total of 12.5 becomes "12.50" and 0.5 becomes ".50",
            // because # adds no leading zero.
            Price = currencySymbol + " " + ((decimal)response.totalPrice).ToString("##.00");
            return response;
        }

        async Task ApplyPromocode()
        {
            try
            {
                // The result is not needed here; ValidateSelection has already updated Price or
                // shown the server's message.
                await ValidateSelection();
            }

            catch (Exception ex)
            { CrashError(ex); }
        }

        async Task NextPage()
        {
            // Checked before IsBusy is set, so the popup appears without the busy indicator.
            if (SelectedIndex < 0)
            {
                ShowTimedPopupError("Please choose a product");
                return;
            }
            try
            {
                IsBusy = true;
                // Validating again rather than reusing the last response means a promocode typed
                // since the last pricing is included.
                var response = await ValidateSelection();
                // The summary page shows whether the selection is valid and why not.
                if (response != null)
                    await Navigation.PushAsync(SummaryPage(response, Products[SelectedIndex].productName));
            }

            catch (Exception ex)
            { CrashError(ex); }

            finally
            { IsBusy = false; }
        }
    }
}
