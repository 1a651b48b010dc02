/*
 * Drives the booking flows of the running app end to end through its own pages and view models,
 * then checks the result on screen and in the server's Store. The static helpers chain in a fixed
 * order: Pin opens page one from a map pin, Select fills it and moves to page two, Confirm moves
 * to page three with the terms agreed and a registration set, and Done leaves the detail page
 * shown after a payment. Each test starts from a new account made by the harness's LoggedIn.
 * Server state is read only inside a lock on Server.Sync, so the reads do not overlap the server's
 * handling of the app's requests.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CalraRa.Pages;
using CalraRa.ViewModels;
using CalraRa.ViewModels.Tolling;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    /// <summary>
    /// All tests share one server and one app, and the harness turns off parallel runs, so tests
    /// are kept apart by fresh email addresses rather than by separate instances.
    /// </summary>
    public class BookingTests
    {
        /// <summary>Taps the area's pin on the Pre Book Location map; returns page one with its products.</summary>
        static BookingViewModel1 Pin(string areaName)
        {
            // Menu returns the page that the side-menu entry opens, and the map is found on it by
            // its XAML name.
            var map = (Map)Menu("Pre Book Location").FindByName("map");
            // All three area pins must be present first, because the Single below throws if the
            // named pin has not loaded yet.
            Until(() => map.Pins.Count == 3, "the area pins");
            OnMain(() => map.Pins.Single(p => p.Label == areaName).SendMarkerClick());
            // The marker click navigates, and PageOf waits until page one is on screen rather than
            // taking the navigation as done at once.
            var one = ViewModel<BookingViewModel1>(PageOf<ReservationBookingPageOne>());
            // Products load asynchronously, and waiting on both the count and IsNotBusy keeps
            // Select from choosing an index before the list is complete.
            Until(() => one.Products.Count > 0 && one.IsNotBusy, "the products");
            return one;
        }

        /// <summary>Chooses the start date (days from today), promocode and product on page one, then Next.</summary>
        static BookingViewModel2 Select(BookingViewModel1 one, int product, int days, string promocode = "")
        {
            // The answer is queued before the tap, so the dialog that ShowDatePickerCommand opens
            // finds it waiting. Days count from today, so 1 means tomorrow.
            StandIn.Dialogs.ActionAnswers.Enqueue(DateTime.Today.AddDays(days).ToString("ddd, MMM d, yyyy"));
            Tap(one.ShowDatePickerCommand);
            one.Promocode = promocode;
            // The product index is set on the main thread because the change drives the page's
            // bindings.
            OnMain(() => one.SelectedIndex = product);
            Tap(one.NextPageCommand);
            return ViewModel<BookingViewModel2>(PageOf<ReservationBookingPage2>());
        }

        /// <summary>Confirms on page two; returns page three loaded, with the terms agreed.</summary>
        static BookingViewModel3 Confirm(BookingViewModel2 two)
        {
            // Page three loads contact details from the server after this tap.
            Tap(two.ConfirmSelectionCommand);
            var three = ViewModel<BookingViewModel3>(PageOf<ReservationBookingPageThree>());
            // The email check makes sure the details have arrived, not only that no load is
            // running at the moment.
            Until(() => three.IsNotBusy && three.ContactDetails.email != "", "the contact details");
            three.AgreeTerms = true;
            // This registration is the value that the tests later read back as the server
            // booking's Vrn.
            three.VehicleRegistration = "241D7777";
            return three;
        }

        /// <summary>The Done button of the booking shown after a payment: back to the app's start.</summary>
        static void Done() => ((IMenuItemController)PageOf<ReservationDetailPage>().ToolbarItems.Single(t => t.Text == "Done")).Activate();

        /// <summary>
        /// With a zero balance, page three offers no stored credit, so this test pays with a new
        /// card through the gateway.
        /// </summary>
        [Fact]
        public void PreBookAtACardOnlyAreaPaidByNewCard()
        {
            var email = LoggedIn(0);
            var one = Pin("Airport Long Stay");
            var two = Select(one, 0, 1);
            // Page one's Price is 12.00 for product 0 at this area, and no ancillary services are
            // offered to add to it.
            Assert.Equal("€ 12.00", one.Price);
            Assert.True(two.SelectionResponse.validSelection);
            Assert.Empty(two.AncillaryServices);
            var three = Confirm(two);
            Assert.False(three.ShowStoredCredit);
            // The confirm answer is queued before the tap that asks for it.
            StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            Tap(three.NewCardCommand);
            // PayOnGateway submits the card and hands the gateway's redirect back to the web view,
            // which leads to the status page read here.
            Assert.Equal("Booking Successful", StatusText(PayOnGateway()));
            lock (Server.Sync)
            {
                var user = Server.FindByEmail(email);
                var booking = Server.Bookings.Single(b => b.User == user);
                Assert.Equal((true, "241D7777"), (booking.Paid, booking.Vrn));
                // The card payment appears as a single transaction with a credit and a debit of 12
                // each, so the balance stays at 0.
                Assert.Equal((12m, 12m, 0m), (user.Transactions.Single().credit, user.Transactions.Single().debit, user.Balance));
            }
        }

        [Fact]
        public void PreBookWithAServiceByStoredCreditIsListedInHistory()
        {
            var email = LoggedIn(50);
            // History is opened while the account has no bookings, so the list read later is known
            // to hold just this booking.
            var history = ViewModel<ReservationHistoryViewModel>(Menu("Pre Booking History"));
            Until(() => history.NoReservationsFound, "no bookings yet");
            var two = Select(Pin("Grand Canal Car Park"), 0, 2);
            two.AncillaryServices.Single(s => s.Item.serviceName == "Car Wash").IsSelected = true;
            var three = Confirm(two);
            // 27.50 is the day product plus the selected car wash. Paid from the balance of 50, it
            // leaves 50 - 27.50 = 22.50, which is asserted below.
            Assert.Equal("€ 27.50", three.TotalPrice);
            Assert.True(three.ShowStoredCredit);
            Tap(three.StoredCreditCommand);
            Done();
            lock (Server.Sync)
                Assert.Equal((22.50m, "241D7777"), (Server.FindByEmail(email).Balance, Server.Bookings.Single(b => b.User?.ContactDetails.email == email).Vrn));

            // The menu is opened again so that the history view model reloads and now includes the
            // new booking.
            var page = Menu("Pre Booking History");
            history = ViewModel<ReservationHistoryViewModel>(page);
            // SingleOrDefault gives null until the list has loaded, so Until waits for it; it
            // throws if two bookings show.
            var row = Until(() => history.reservations.SingleOrDefault(), "the booking");
            Assert.Equal(("Grand Canal Car Park", "Day (24 hours)", DateTime.Today.AddDays(2)), (row.areaName, row.productName, row.from));
            // Selecting the row opens the booking's detail page.
            OnMain(() => ((ListView)page.FindByName("lvReservations")).SelectedItem = row);
            var detail = (WebView)PageOf<ReservationDetailPage>().FindByName("Browser");
            // The trailing & makes sure the ID is a whole query value and not the prefix of a
            // longer ID.
            Assert.Contains("completedReservationID=" + row.confirmedReservationID + "&", ((UrlWebViewSource)detail.Source).Url);
        }

        [Fact]
        public void BikeLockerByStoredCardThenNoneLeft()
        {
            var email = LoggedIn();
            lock (Server.Sync)
                Server.StoreCard(Server.FindByEmail(email), "****4242");
            // Walks from the side menu to page two of the locker booking. It is called twice, and
            // the second call shows the server's answer after the first booking.
            BikeParkingViewModel2 Choose()
            {
                var list = Menu("Book Bike Locker");
                var areas = ViewModel<AreaSelectionViewModel>(list);
                var area = Until(() => areas.AreasList.SingleOrDefault(a => a.locationName == "Heuston Bike Lockers"), "the locker area");
                // Selecting the area in the collection view is the user's tap that opens locker
                // page one.
                OnMain(() => ((CollectionView)list.FindByName("cvAreas")).SelectedItem = area);
                var one = ViewModel<BikeParkingViewModel1>(PageOf<BikeParkingPage1>());
                Until(() => one.Products.Count > 0 && one.IsNotBusy, "the lockers");
                OnMain(() => one.SelectedIndex = 0);
                Tap(one.NextPageCommand);
                return ViewModel<BikeParkingViewModel2>(PageOf<BikeParkingPage2>());
            }
            Tap(Choose().ConfirmSelectionCommand);
            var three = ViewModel<BikeParkingViewModel3>(PageOf<BikeParkingPage3>());
            // HasStoredCard becomes true once page three has loaded the card stored above.
            Until(() => three.IsNotBusy && three.HasStoredCard, "the stored card");
            three.AgreeTerms = true;
            StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            Tap(three.StoredCardCommand);
            Done();
            lock (Server.Sync)
                Assert.Equal("Pre-booking " + Server.Bookings.Single(b => b.User?.ContactDetails.email == email).ID + " at Heuston Bike Lockers, paid by card ****4242",
                    Server.FindByEmail(email).Transactions.Single().transactionText);

            var again = Choose();
            // The same locker product offered again is refused, and the reason appears on the
            // first product's validation status.
            Assert.False(again.SelectionResponse.validSelection);
            Assert.StartsWith("No spaces are left for Bike locker (24 hours) from ", again.SelectionResponse.products[0].validationStatus.response);
        }

        [Fact]
        public void CarParkAccessIsAddedDeactivatedAndReactivated()
        {
            var email = LoggedIn();
            lock (Server.Sync)
            {
                // Two tags are shipped, which is why Manage waits for exactly two entries.
                Server.ShipTollTag(Server.FindByEmail(email), "191D12345", 1, "Van", null);
                Server.ShipTollTag(Server.FindByEmail(email), "192D54321", 1, "Car", null);
            }
            // Manage records the page it opens, so the loop can find the tag list on the current
            // page.
            Page page = null;
            OffStreetParkingViewModel Manage()
            {
                var vm = ViewModel<OffStreetParkingViewModel>(page = Menu("Manage"));
                Until(() => vm.TagsCollection.Count == 2 && vm.IsNotBusy, "the tags");
                return vm;
            }
            var manage = Manage();
            // Neither tag has access yet, and the title counts 0.
            Assert.Equal(("Not Added", "Not Added", "Car Park Access(0)"), (manage.TagsCollection[0].statusText, manage.TagsCollection[1].statusText, manage.Title));
            Tap(manage.TagAccessInformationCommand);
            Assert.EndsWith("/OffStreetParkingApp", StandIn.Phone.Browsed.Single().Uri);

            // Each step names the detail-page command to tap, text the status page must contain,
            // and the first tag's status expected afterwards.
            var steps = new (Func<ManageTollTagsDetailViewModel, ICommand> command, string said, string status)[]
            {
                (d => d.AddTagAccessCommand, "added for tag", "Active"),
                (d => d.DeactivateTagAccessCommand, "has been deactivated.", "Not Active"),
                (d => d.ActivateTagAccessCommand, "has been reactivated.", "Active")
            };
            foreach (var (command, said, status) in steps)
            {
                // Selecting the first tag opens its detail page, where the step's command is
                // tapped.
                OnMain(() => ((CollectionView)page.FindByName("cvTollTags")).SelectedItem = manage.TagsCollection[0]);
                Tap(command(ViewModel<ManageTollTagsDetailViewModel>(PageOf<ManageTollTagsDetailPage>())));
                var done = PageOf<StatusPage>();
                Assert.Contains(said, StatusText(done));
                // The home button leaves the status page, and Manage then reopens the list so that
                // it reloads from the server.
                OnMain(() => ((IButtonController)done.FindByName("btnHome")).SendClicked());
                manage = Manage();
                // The other tag, with no access record, stays "Not Added".
                Assert.Equal((status, "Not Added", "Car Park Access(1)"), (manage.TagsCollection[0].statusText, manage.TagsCollection[1].statusText, manage.Title));
            }
        }

        [Fact]
        public void SelectionAndPaymentRefusalsShowTheServersReason()
        {
            var email = LoggedIn(50);
            var one = Pin("Grand Canal Car Park");
            // Product 1 for three days with an unknown code is refused at selection.
            var two = Select(one, 1, 3, "BOGUS");
            Assert.False(two.SelectionResponse.validSelection);
            Assert.Equal("The promotion code BOGUS is not valid.", two.SelectionResponse.products[0].validationStatus.response);
            // Next stays hidden while the selection is invalid.
            Assert.False(((Button)PageOf<ReservationBookingPage2>().FindByName("btnNext")).IsVisible);
            // Popping back to page one lets the same view model be used for the second try.
            PageOf<ReservationBookingPage2>().Navigation.PopAsync();

            // The valid code leads to a total of 63.00.
            var three = Confirm(Select(one, 1, 3, "spring10"));
            Assert.Equal("€ 63.00", three.TotalPrice);
            // The terms check comes before the balance check and shows a toast instead of an
            // alert.
            three.AgreeTerms = false;
            Tap(three.StoredCreditCommand);
            Assert.Equal("You must agree to the terms and conditions.", Toast());
            three.AgreeTerms = true;
            Tap(three.StoredCreditCommand);
            // Alert(1) reads the second alert since Start reset the dialogs. A balance of 50 below
            // 63.00 is refused before any charge.
            Assert.Equal("Your balance of 50.00 is less than the booking's 63.00; please top up.", Alert(1));
            lock (Server.Sync)
                Assert.Empty(Server.FindByEmail(email).Transactions);
        }
    }
}
