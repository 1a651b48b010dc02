/*
 * Drives parking in hub zones from the map pins, the Roaming city list and a merchant's zone list,
 * pays from the wallet balance, and checks the screen and the server's Store. Choose selects a
 * list item as a tap does. Roaming opens the second Park Vehicle tab on a named entry. Park waits
 * for HubParkPage's vehicle and price. Pay and Wallet reach the payment page and pick its first
 * option with a confirm answer queued. Each test sets a balance at login so that every charge can
 * be checked as a difference.
 */
using System;
using System.Collections;
using System.Linq;
using CalraRa.Hub;
using CalraRa.Pages;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.Models.Parking;
using CalraRa.ViewModels;
using CalraRa.ViewModels.Hub;
using CalraRa.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    /// <summary>
    /// Zone IDs 901 to 903 and the registration 191D12345 used in these tests are the ones the
    /// server lists and Register gives the new account.
    /// </summary>
    public class HubTests
    {
        /// <summary>Chooses an item of the page's list as the user's tap does.</summary>
        static void Choose<T>(CollectionView list, Func<T, bool> which)
        {
            // FirstOrDefault gives null until the list holds a match, so Until waits for the list
            // to load.
            var chosen = Until(() => ((IEnumerable)list.ItemsSource).OfType<T>().FirstOrDefault(which), "the item to choose");
            OnMain(() => list.SelectedItem = chosen);
        }

        /// <summary>The Roaming tab of Park Vehicle, opened on the city or merchant named.</summary>
        static void Roaming(string name)
        {
            var tabs = Assert.IsType<ParkingTabsPage>(Menu("Park Vehicle"));
            tabs.CurrentPage = tabs.Children[1];
            // The city list sits inside a RefreshView, and it lists merchants as well as cities,
            // so the name matched here can be either.
            Choose<CustomCityTwo>((CollectionView)((RefreshView)PageOf<CityListPage>().Content).Content, c => c.city.city == name);
        }

        /// <summary>HubParkPage with its vehicle and first price in.</summary>
        static HubParkingSelectionViewModel Park(decimal price)
        {
            var vm = ViewModel<HubParkingSelectionViewModel>(PageOf<HubParkPage>());
            // The vehicle, the price and IsNotBusy must all be ready before Next, so the payment
            // uses the expected price.
            Until(() => vm.VehicleSelection.vrn == "191D12345" && vm.SelectedParkingPrice.price == price && vm.IsNotBusy, "the vehicle and price " + price);
            return vm;
        }

        /// <summary>Next, then the wallet option on HubParkPaymentPage, answering the confirm.</summary>
        static HubParkPaymentPage Pay(HubParkingSelectionViewModel vm, bool confirm = true)
        {
            Tap(vm.NavigatePaymentPageCommand);
            var page = PageOf<HubParkPaymentPage>();
            // The wallet option is chosen with the confirm answer given by the caller.
            Wallet(page, confirm);
            return page;
        }

        static void Wallet(HubParkPaymentPage page, bool confirm)
        {
            var list = (CollectionView)page.FindByName("cvPaymentOptions");
            // A user's tap reaches only a list that takes taps; a confirm asked before has had its answer.
            Until(() => list.IsEnabled && StandIn.Dialogs.ConfirmAnswers.Count == 0, "the payment options to take a tap");
            // The answer is queued only after the wait, so it can't be taken by a confirm left
            // over from before.
            StandIn.Dialogs.ConfirmAnswers.Enqueue(confirm);
            var options = ViewModel<HubParkingPaymentViewModel>(page).CustomPaymentOptionsCollection;
            // The first payment option is the wallet option these tests pay with.
            OnMain(() => list.SelectedItem = options[0]);
        }

        [Fact]
        public void ParkInAHubZoneFromTheMap()
        {
            var email = LoggedIn(20m);
            var map = (Map)MapTab().FindByName("map");
            // The zone's outline is a four-point polygon in the colour from its settings.
            Until(() => map.MapElements.OfType<Polygon>().Any(p => p.StrokeColor == Color.FromHex("#1565C0") && p.Geopath.Count == 4), "the outline from the zone's settings");
            Until(() => map.Pins.FirstOrDefault(p => p.StyleId == "902" && p.Position.Longitude == -6.23125), "the outline's pin");
            var pin = Until(() => map.Pins.FirstOrDefault(p => p.StyleId == "901"), "the car park's pin");
            // Tapping the pin's info window opens HubParkPage for that car park.
            OnMain(() => pin.SendInfoWindowClick());
            // The first price at this zone is 1.70.
            var vm = Park(1.70m);
            Assert.Equal("Harbour Retail Park Multi-Storey", vm.ZoneDetail.zone.zoneName);
            var slider = (Slider)PageOf<HubParkPage>().FindByName("slider");
            OnMain(() => slider.Value = 4);
            // The value changes first, and then the drag ends as the user's release does, because
            // the price follows the drag's end.
            OnMain(() => ((ISliderController)slider).SendDragCompleted());
            Until(() => vm.SelectedParkingPrice.price == 5.20m, "the price capped at the tariff, plus the extra charge");
            // No at the confirm first; the wallet option then takes the second tap, which pays.
            Wallet(Pay(vm, confirm: false), true);
            var title = ((Label)PageOf<HubParkingSuccessPage>().FindByName("lblTitle")).Text;
            Assert.StartsWith("191D12345 is parked in Harbour Retail Park Multi-Storey until", title);
            // 20 - 5.20 = 14.80, so the wallet paid exactly the capped price.
            Assert.Equal(14.80m, Balance(email));
            lock (Server.Sync)
                Assert.Equal(240, Server.HubParkings.Single(p => p.User == Server.FindByEmail(email)).DurationMinutes);
        }

        [Fact]
        public void ParkFromTheZoneListAndSeeItInParkingStatus()
        {
            var email = LoggedIn(20m);
            Roaming("Galway");
            var zones = PageOf<ZoneListPage>();
            Choose<Models.ZoneExtendedDetails>((CollectionView)zones.FindByName("cvZones"), z => z.hubZone.zoneID == 903);
            // Zone 903 in Galway charges 2.30, so the balance drops from 20 to 17.70.
            Pay(Park(2.30m));
            Tap(ViewModel<HubParkingSuccessViewModel>(PageOf<HubParkingSuccessPage>()).NavigateHomePageCommand);
            Until(() => StandIn.Screen.Application.MainPage is MainPage, "home");
            // Parking Status lists the hub parking with the merchant's and zone's names.
            var status = ViewModel<ParkingStatusViewModel>(Menu("Parking Status"));
            var parked = Until(() => status.ParkingStatusCollection.FirstOrDefault(p => p.zoneID == 903), "the hub parking");
            Assert.Equal(("191D12345", "Galway", "Galway Docks Car Park"), (parked.userReference, parked.merchantName, parked.zoneName));
            Assert.Equal(17.70m, Balance(email));
        }

        [Fact]
        public void MerchantZonesAndZoneDetailsLeadToParking()
        {
            LoggedIn(20m);
            Roaming("Harbour Retail Park");
            var list = (CollectionView)PageOf<HubZoneListPage>().FindByName("cvZones");
            var vm = ViewModel<HubZoneListViewModel>();
            // The RefreshView bound to IsBusy loads the list a second time alongside the page's own load.
            Until(() => vm.ZonesCollection.Count > 0 && vm.IsNotBusy, "the merchant's car parks");
            // Distinct keeps the first-seen order, so the car park types must appear in this order
            // in the list.
            Assert.Equal(new[] { "Multi-Storey Car Park", "Surface Car Park" }, vm.ZonesCollection.Select(z => z.type.zoneType).Distinct());
            Choose<HubZone>(list, z => z.zoneID == 902);
            var detailPage = PageOf<HubZoneDetailPage>();
            var detail = ViewModel<HubViewModel>(detailPage);
            // ZoneDetail is null until it loads, so the null-conditional read keeps the wait from
            // throwing.
            Until(() => detail.ZoneDetail?.zone.zoneID == 902, "the zone's details");
            Assert.Equal((8.0, "EUR", "Days", "Open all day"), (detail.ZoneDetail.maxTariff, detail.ZoneDetail.currency.currencyName,
                detail.ZoneDetail.timeUnit.unitName, detail.ZoneDetail.operationPeriod.additionalInformation.Single().info));
            Until(() => ((Map)detailPage.FindByName("map")).Pins.Any(p => p.Label == "Harbour Retail Park Surface"), "the zone's pin");
            Tap(detail.NavigateParkPageCommand);
            var park = PageOf<HubParkPage>();
            Park(8.00m);
            // At this zone the slider is hidden, and the duration shows as one day at the full
            // tariff of 8.00.
            Assert.False(((Grid)park.FindByName("sliderGrid")).IsVisible);
            Assert.Equal("1 Days", ((Label)park.FindByName("txtSelectedDuration")).Text);
        }

        [Fact]
        public void DecliningOrALowBalanceChargesNothing()
        {
            // A balance of 1 is below the 2.30 price, so the server refuses the payment.
            var email = LoggedIn(1m);
            Roaming("Galway");
            Choose<Models.ZoneExtendedDetails>((CollectionView)PageOf<ZoneListPage>().FindByName("cvZones"), z => z.hubZone.zoneID == 903);
            // The first confirm is declined, and the second tap accepts it.
            var page = Pay(Park(2.30m), confirm: false);
            Wallet(page, true);
            Until(() => StandIn.Dialogs.Alerts.Contains("Your balance is too low for this parking (2.30 EUR). Please top up."), "the server's refusal");
            // After the refusal, the app stays on the same payment page.
            Assert.Same(page, Run.Page);
            Until(() => ((CollectionView)page.FindByName("cvPaymentOptions")).IsEnabled, "the payment options to take a tap again");
            // Only one Processing loading was shown, because the declined confirm started none.
            Assert.Equal(1, StandIn.Dialogs.Loadings.Count(l => l == "Processing..."));
            Assert.Equal(1m, Balance(email));
            lock (Server.Sync)
                Assert.DoesNotContain(Server.HubParkings, p => p.User == Server.FindByEmail(email));
        }
    }
}
