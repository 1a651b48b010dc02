/*
 * Drives the parking screens end to end through the shared test harness and checks each outcome
 * both on screen and in the in-memory server's records. Helpers take a logged-in user through
 * choosing a zone (a map pin, or the city and zone lists), the payment options page and the
 * summary page. Dialog answers are queued before the tap that raises them. Server state is read
 * only under Server.Sync. Money checks follow from the zone rates: for example, 20.00 less a 6.60
 * two-hour session leaves 13.40.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalraRa.Pages;
using CalraRa.Pages.Parking;
using CalraRa.Shared.ViewModels;
using CalraRa.ViewModels;
using CalraRa.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    public class ParkingTests
    {
        /// <summary>
        /// A logged-in user that the operator gave this balance, once the quick links have loaded
        /// (their urgent announcement takes a confirm answer), with no dialogs shown yet.
        /// </summary>
        static string UserWith(decimal balance)
        {
            var email = LoggedIn(balance);
            // Clearing the dialog record means a later Alert(1) reads the test's own second alert,
            // not one raised during login.
            StandIn.Dialogs.Reset();
            return email;
        }

        static List<CalraRaApi.ParkingSession> Sessions(string email)
        {
            // Only the user's unexpired sessions count, so a session whose Expiry is moved to now
            // drops out. The lock is re-entrant, so a caller already holding Server.Sync can call
            // this.
            lock (Server.Sync)
                return Server.ParkingSessions.Where(s => s.User == Server.FindByEmail(email) && s.Expiry > DateTime.UtcNow).ToList();
        }

        /// <summary>
        /// Walks the logical tree depth first and yields every descendant of type T but not e
        /// itself. Choose uses it to reach radio buttons nested anywhere in the options page.
        /// </summary>
        static IEnumerable<T> All<T>(Element e) =>
            ((IElementController)e).LogicalChildren.SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        /// <summary>
        /// Expects the page content to be a RefreshView wrapping a CollectionView; any other layout
        /// throws an InvalidCastException here.
        /// </summary>
        static CollectionView List(ContentPage page) => (CollectionView)((RefreshView)page.Content).Content;

        /// <summary>From the menu, the zone's pin on the map tab, to ParkVehiclePage1 with its first rate in.</summary>
        static ParkingViewModel FromMap(int zoneID)
        {
            var map = (Map)MapTab().FindByName("map");
            // Pins are matched on a StyleId that holds the zone ID as text, so FromMap(102) looks
            // for "102".
            var pin = Until(() => map.Pins.FirstOrDefault(p => p.StyleId == zoneID.ToString()), "the zone's pin");
            // Tapping the info window runs on the main thread and opens ParkVehiclePage1, which
            // Zone then waits on.
            OnMain(() => pin.SendInfoWindowClick());
            return Zone();
        }

        static ParkingViewModel Zone()
        {
            var vm = ViewModel<ParkingViewModel>(PageOf<ParkVehiclePage1>());
            // The page counts as ready only when a registration, a positive rate and an idle state
            // are all present.
            Until(() => vm.VehicleSelection.vrn != "" && vm.ParkingRate > 0 && vm.IsNotBusy, "the vehicle and rate");
            return vm;
        }

        /// <summary>Chooses the payment option (1 wallet, 2 stored card, 3 new card, 4 Google Pay) and goes on to the summary.</summary>
        static ParkVehicleTwoViewModel Choose(int option, decimal total)
        {
            var page = PageOf<ParkingPaymentOptionPage>();
            var vm = ViewModel<ParkingPaymentOptionViewModel>(page);
            // The options load asynchronously, so the radio buttons are looked up only after the
            // collection has filled.
            Until(() => vm.CustomPaymentOptionsCollection.Count > 0 && vm.IsNotBusy, "the payment options");
            // Single fails the test if no radio button, or more than one, carries this option
            // value.
            OnMain(() => All<RadioButton>(page).Single(r => (int)r.Value == option).IsChecked = true);
            // Waiting for the exact total also checks the fee each option adds. A 1.60 half-hour
            // costs 1.60 from the wallet but 1.90 by new card or Google Pay.
            Until(() => vm.TotalPrice == total && vm.IsNotBusy, "the total " + total);
            Tap(vm.NextPageCommand);
            return ViewModel<ParkVehicleTwoViewModel>(PageOf<ParkVehiclePage2>());
        }

        static void Pay(ParkVehicleTwoViewModel vm, params bool[] answers)
        {
            // Answers are queued before the tap, so each confirm dialog the payment raises takes
            // the next one in order. With no answers given, DefaultIfEmpty queues a single yes, as
            // in Pay(vm).
            foreach (var answer in answers.DefaultIfEmpty(true))
                StandIn.Dialogs.ConfirmAnswers.Enqueue(answer);
            Tap(vm.PayCommand);
        }

        [Fact]
        public void ParkFromTheMapWithCredit()
        {
            var email = UserWith(20m);
            // The phone's position is set before the map opens, and the wait below checks that the
            // map centres on exactly these coordinates.
            StandIn.Phone.SetLocation(53.34, -6.25);
            var page = MapTab();
            var map = (Map)page.FindByName("map");
            Until(() => map.VisibleRegion.Center.Latitude == 53.34 && map.VisibleRegion.Center.Longitude == -6.25, "the map at the phone's position");
            // The answer is queued before the first toolbar item is activated; its action sheet
            // takes the answer and switches the map type.
            StandIn.Dialogs.ActionAnswers.Enqueue("Satellite");
            ((IMenuItemController)page.ToolbarItems[0]).Activate();
            Assert.Equal(MapType.Satellite, map.MapType);
            var pin = Until(() => map.Pins.FirstOrDefault(p => p.Label == "Merrion Square"), "the zone's pin");
            OnMain(() => pin.SendInfoWindowClick());
            var vm = Zone();
            // The default half-hour is half of the 3.20 hourly rate, so 1.60.
            Assert.Equal(3.20m / 2, vm.ParkingRate);
            var zonePage = PageOf<ParkVehiclePage1>();
            OnMain(() => ((Switch)zonePage.FindByName("smsSwitch")).IsToggled = true);
            Until(() => vm.MobileNumber == "0870000000", "the mobile number");
            // Turning on the reminder raises the shown rate by 0.20, to 1.80.
            Assert.Equal(1.80m, vm.ParkingRate);
            // A duration chosen with the reminder on keeps the SMS cost in the price shown.
            OnMain(() => ((Picker)zonePage.FindByName("ddlDuration")).SelectedIndex = 2);
            // The third duration is two hours: 2 × 3.20 = 6.40, plus the 0.20 SMS cost, gives
            // 6.60.
            Until(() => vm.ParkingRate == 6.60m && vm.IsNotBusy, "the 2 hour rate with the SMS cost");
            Tap(vm.NextPageCommand);
            Pay(Choose(1, 6.60m));
            Assert.Contains("191D12345 is parked in Merrion Square", StatusText(PageOf<StatusPage>()));
            // Paying 6.60 from a 20.00 wallet leaves 13.40.
            Assert.Equal(13.40m, Balance(email));
            // Rounding to whole minutes absorbs the time between payment and this check; two hours
            // gives 120.
            Assert.Equal(120, (int)Math.Round((Sessions(email).Single().Expiry - DateTime.UtcNow).TotalMinutes));
        }

        [Fact]
        public void ParkFromTheRoamingTab()
        {
            var email = UserWith(20m);
            // Menu returns the opened page. The tabs' second child lists the cities.
            var tabs = Assert.IsType<ParkingTabsPage>(Menu("Park Vehicle"));
            tabs.CurrentPage = tabs.Children[1];
            var cities = ViewModel<CityListViewModel>(PageOf<CityListPage>());
            var list = List(PageOf<CityListPage>());
            var city = Until(() => cities.AreasCollection.FirstOrDefault(c => c.city.city == "Dublin"), "Dublin");
            // Selecting the city on the main thread opens that city's zone list.
            OnMain(() => list.SelectedItem = city);
            var zones = ViewModel<ZoneListViewModel>(PageOf<ZoneListPage>());
            // The zone list also refreshes, so the wait covers both busy flags before a zone is
            // picked.
            Until(() => zones.Zones.Any(z => z.zone.zoneName == "Temple Bar") && zones.IsNotBusy && !zones.IsRefreshing, "the city's zones");
            var zoneList = (CollectionView)PageOf<ZoneListPage>().FindByName("cvZones");
            OnMain(() => zoneList.SelectedItem = zones.Zones.First(z => z.zone.zoneName == "Temple Bar"));
            var vm = Zone();
            Assert.Equal(4.00m, vm.ParkingRate);
            // After Next, this flow lands straight on ParkVehiclePage2, and Pay with no answers
            // confirms once. Temple Bar's 4.00 rate leaves 16.00 of the 20.00.
            Tap(vm.NextPageCommand);
            Pay(ViewModel<ParkVehicleTwoViewModel>(PageOf<ParkVehiclePage2>()));
            Assert.Contains("191D12345 is parked in Temple Bar", StatusText(PageOf<StatusPage>()));
            Assert.Equal(16m, Balance(email));
        }

        [Fact]
        public void ParkingStatusListsTheSessionsUntilTheyEnd()
        {
            var email = UserWith(20m);
            var status = ViewModel<ParkingStatusViewModel>(Assert.IsType<ParkingStatusPage>(Menu("Parking Status")));
            // The empty message must show before any parking, so the listing read later comes only
            // from this test's sessions.
            Until(() => status.NotParkedMessage == "You have no vehicles parked", "the empty state");
            for (int i = 0; i < 2; i++)
            {
                // Zone 102 is Temple Bar, charged at 4.00 for one hour.
                var vm = FromMap(102);
                Tap(vm.NextPageCommand);
                var two = ViewModel<ParkVehicleTwoViewModel>(PageOf<ParkVehiclePage2>());
                // The second time the vehicle is already parked there: that is asked first (yes), then the payment (no).
                Pay(two, i == 0 ? new[] { true } : new[] { true, false });
                // Waiting until every queued answer is used and Pay can run again keeps the second
                // round from starting while the first payment is still open.
                Until(() => StandIn.Dialogs.ConfirmAnswers.Count == 0 && two.PayCommand.CanExecute(null), "the payment's end");
            }
            // Only the first round paid: one session and one 4.00 charge, so 20.00 becomes 16.00.
            Assert.Single(Sessions(email));
            // Opening the page again from the menu gives a fresh view model, which loads the new
            // session.
            status = ViewModel<ParkingStatusViewModel>(Menu("Parking Status"));
            var parked = Until(() => status.ParkingStatusCollection.SingleOrDefault(), "the session");
            Assert.Equal(("191D12345", "Temple Bar"), (parked.userReference, parked.zoneName));
            Assert.EndsWith("(1 h 0 min left)", parked.expiryTime);
            Assert.Equal(16m, Balance(email));
            // Moving the expiry to now ends the session on the server. The refresh below must then
            // empty the list and show a not-parked message.
            lock (Server.Sync)
                Sessions(email).Single().Expiry = DateTime.UtcNow;
            Tap(status.GetParkingStatusCommand);
            Until(() => status.ParkingStatusCollection.Count == 0 && status.NotParkedMessage != "", "the session to end");
        }

        /// <summary>Adds a vehicle through My Vehicles, agreeing to its details when they are asked about.</summary>
        static void AddVehicle(string vrn, string label, bool asked = true)
        {
            // The list view model must be idle before Add is tapped, so the add page opens over
            // loaded vehicles.
            var list = ViewModel<AdditionalVehicleVM>(PageOf<AdditionalVehiclePage>());
            Until(() => list.IsNotBusy, "the vehicles");
            Tap(list.NavigateAddPageCommand);
            var vm = ViewModel<AdditionalVehicleVM>(PageOf<AdditionalVehicleAddPage>());
            // The fields are set directly on the bound model, not through the page's entries.
            vm.AdditionalVehicle.vrn = vrn;
            vm.AdditionalVehicle.label = label;
            // A confirm answer is queued only when the app is expected to ask about the vehicle;
            // with asked false, nothing is queued.
            if (asked)
                StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            Tap(vm.AddVehicleCommand);
        }

        [Fact]
        public void MyVehiclesAddEditRemove()
        {
            var email = UserWith(0m);
            var page = Assert.IsType<AdditionalVehiclePage>(Menu("My Vehicles"));
            var vm = ViewModel<AdditionalVehicleVM>(page);
            // A new account starts with a single vehicle, its primary registration.
            Until(() => vm.Title == "My Vehicles (1)" && vm.vehicleList[0].vrn == "191D12345", "the primary vehicle");
            // The leading space and the lower-case letter are normalised: the toast and the server
            // record both show 201C5678.
            AddVehicle(" 201c5678", "Van");
            Until(() => StandIn.Dialogs.Toasts.Contains("201C5678 has been added to your vehicles."), "the toast");
            Until(() => vm.Title == "My Vehicles (2)" && StandIn.Screen.Page == page, "the vehicle listed");
            lock (Server.Sync)
                Assert.Contains((Server.FindByEmail(email).UserID, "201C5678"), Server.ConfirmedVehicles);
            // Confirmed once, the same registration is not asked about again; the server refuses it twice.
            AddVehicle("201C5678", "", asked: false);
            Assert.Equal("201C5678 is already one of your vehicles.", Alert());
            // Popping the add page returns to the list, whose items are then selected for editing.
            PageOf<AdditionalVehicleAddPage>().Navigation.PopAsync();

            var vehicle = Until(() => vm.vehicleList.FirstOrDefault(v => v.vrn == "201C5678"), "the vehicle");
            // Selecting a vehicle in the list opens its edit page.
            OnMain(() => List(page).SelectedItem = vehicle);
            var edit = ViewModel<AdditionalVehicleVM>(PageOf<AdditionalVehicleEditPage>());
            edit.AdditionalVehicle.label = "Work van";
            Tap(edit.UpdateVehicleCommand);
            // Updating returns to the list page, which reloads showing the new label.
            Until(() => StandIn.Screen.Page == page && vm.IsNotBusy && vm.vehicleList.Any(v => v.label == "Work van"), "the edited vehicle");

            OnMain(() => List(page).SelectedItem = vm.vehicleList.Single(v => v.vrn == "201C5678"));
            StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            // The queued yes answers the delete confirmation; afterwards only the primary vehicle
            // is left.
            Tap(ViewModel<AdditionalVehicleVM>(PageOf<AdditionalVehicleEditPage>()).DeleteVehicleCommand);
            Until(() => StandIn.Screen.Page == page && vm.IsNotBusy && vm.Title == "My Vehicles (1)", "the vehicle removed");
        }

        [Fact]
        public void ParkAnAdditionalVehicleWithANewCard()
        {
            var email = UserWith(0m);
            Menu("My Vehicles");
            AddVehicle("201C5678", "Van");
            // The single toast shows the vehicle was added before parking starts.
            Until(() => StandIn.Dialogs.Toasts.Count == 1, "the vehicle added");
            var vm = FromMap(101);
            // Change Vehicle reuses the My Vehicles list as a picker. Selecting a vehicle returns
            // to ParkVehiclePage1.
            Tap(vm.ChangeVehicleCommand);
            var picker = ViewModel<AdditionalVehicleVM>(PageOf<AdditionalVehiclePage>());
            var vehicle = Until(() => picker.vehicleList.FirstOrDefault(v => v.vrn == "201C5678"), "the vehicle");
            var vehicles = List(PageOf<AdditionalVehiclePage>());
            OnMain(() => vehicles.SelectedItem = vehicle);
            PageOf<ParkVehiclePage1>();
            // The selection shows the registration and the label joined by " - ".
            Assert.Equal("201C5678 - Van", vm.VehicleSelection.displayText);
            Tap(vm.NextPageCommand);
            var options = ViewModel<ParkingPaymentOptionViewModel>(PageOf<ParkingPaymentOptionPage>());
            // Zone 101 is Merrion Square at 1.60 for 30 minutes. A new card adds a 0.30 service
            // fee, making 1.90, and ShowServiceFee turns on for it.
            Pay(Choose(3, 1.90m));
            Assert.True(options.ShowServiceFee);
            Assert.Equal("Successfully Parked", StatusText(PayOnGateway()));
            // The card pays in full, so the wallet stays at 0.
            Assert.Equal(0m, Balance(email));
            var status = ViewModel<ParkingStatusViewModel>(Menu("Parking Status"));
            var parked = Until(() => status.ParkingStatusCollection.SingleOrDefault(), "the session");
            Assert.Equal(("201C5678 - Van", "Merrion Square"), (parked.userReference, parked.zoneName));
            Assert.EndsWith("(30 min left)", parked.expiryTime);
        }

        [Fact]
        public void ParkWithTheStoredCard()
        {
            var email = UserWith(0m);
            lock (Server.Sync)
                Server.StoreCard(Server.FindByEmail(email), "****4242");
            var vm = FromMap(201);
            Tap(vm.NextPageCommand);
            Pay(Choose(2, 1.20m));
            Assert.Contains("paid by card ****4242", StatusText(PageOf<StatusPage>()));
            // Paying by the stored card leaves the 0.00 wallet untouched.
            Assert.Equal(0m, Balance(email));
            Assert.Single(Sessions(email));
        }

        [Fact]
        public void RefusedPaymentsShowWhyAndChargeNothing()
        {
            var email = UserWith(1m);
            var vm = FromMap(101);
            Tap(vm.NextPageCommand);
            var wallet = Choose(1, 1.60m);
            // With no network the primary vehicle can't be added: the payment stops, and the next tap adds it.
            var address = Settings.APIAddress;
            Settings.APIAddress = "http://127.0.0.1:9/PRTAPI/";
            Pay(wallet);
            Assert.StartsWith("An error has occurred", Alert());
            Until(() => wallet.PayCommand.CanExecute(null), "the payment's end");
            // Restoring the address before the next tap lets that request reach the server again.
            Settings.APIAddress = address;
            Pay(wallet);
            // Index 1 reads the second alert: 1.00 does not cover 1.60, and nothing is charged.
            Assert.Equal("Your balance of €1.00 is too low for this parking (€1.60). Please top up or pay by card.", Alert(1));
            // Google Pay answers unpaid unless the test's own call pays it.
            PageOf<ParkVehiclePage2>().Navigation.PopAsync();
            var two = Choose(4, 1.90m);
            Pay(two);
            Assert.Equal("Google Pay is not available on this device.", Alert(2));
            Assert.Empty(Sessions(email));
            StandIn.GooglePay.PaymentToken = "token-1";
            // Once a token is set the payment goes through. The wallet stays at 1.00 because
            // Google Pay paid.
            Pay(two);
            Assert.Contains("paid by Google Pay", StatusText(PageOf<StatusPage>()));
            Assert.Equal(1m, Balance(email));
            Assert.Single(Sessions(email));
        }
    }
}
