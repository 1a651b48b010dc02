/*
 * Covers ordering, activating and managing toll tags and ordering tag holders, checking the status
 * texts and the server's tag and transaction records. Helpers create an account with a chosen
 * server-side balance, walk the three-step order flow, pay by an option type, and activate a tag
 * by its serial. A tag paid from the wallet costs 10.00, so a 30.00 account ends at 20.00. Later
 * checks build on that figure: 14.00, for instance, covers a tag and a 4.00 holder exactly.
 */
using System.Linq;
using CalraRa.Pages;
using CalraRa.Shared.Models.Payment;
using CalraRa.ViewModels;
using CalraRa.ViewModels.Tolling;
using CalraRaApi;
using Xamarin.Forms;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    public class TollingTests
    {
        /// <summary>A new logged-in account holding this balance.</summary>
        static User WithBalance(decimal balance)
        {
            var email = LoggedIn();
            // The balance is set directly on the server under the lock. The dialog record is then
            // cleared, so Alert() and Toast() read this test's dialogs first.
            var user = Server.FindByEmail(email);
            lock (Server.Sync)
                user.Balance = balance;
            StandIn.Dialogs.Reset();
            return user;
        }

        /// <summary>The user's tags on the server, as shipped.</summary>
        static TollTagRecord[] TagsOf(User user)
        {
            lock (Server.Sync)
                return Server.TollTags.Where(t => t.Owner == user).ToArray();
        }

        /// <summary>Order Tag from the menu through steps 1 and 2 (the first plan and class, an address typed); returns step 3's view model.</summary>
        static OrderTollTagPageThreeViewModel OrderToStepThree()
        {
            var one = ViewModel<OrderTollTagViewModel>(Menu("Order Tag"));
            Until(() => one.AccountTypesList.Count > 0, "the tag plans");
            // Index 0 picks the first plan, Prepay Standard.
            OnMain(() => one.SelectedIndex = 0);
            Tap(one.NextPageCommand);
            var two = ViewModel<OrderTollTagPageTwoViewModel>(PageOf<OrderTollTagTwoPage>());
            // Step two is prefilled from the account; a non-empty email shows the contact details
            // have loaded.
            Until(() => two.VehicleClasses.Count > 0 && two.ContactDetails.email != "" && two.IsNotBusy, "the vehicle classes and the address");
            // The registration comes from the account's primary vehicle.
            Assert.Equal("191D12345", two.VehicleRegistration);
            OnMain(() => two.SelectedIndex = 0);
            two.ContactDetails.addressLine1 = "1 Main Street";
            Tap(two.NextPageCommand);
            var three = ViewModel<OrderTollTagPageThreeViewModel>(PageOf<OrderTollTagThreePage>());
            Until(() => three.CustomPaymentOptionsCollection.Count > 0 && three.IsNotBusy, "the payment options");
            // Terms are agreed by default here; one test clears them to check the refusal.
            three.AgreeTerms = true;
            return three;
        }

        /// <summary>Taps the payment option of this type on step 3.</summary>
        static void Pay(OrderTollTagPageThreeViewModel vm, CustomPaymentOptionType type)
        {
            var list = (CollectionView)PageOf<OrderTollTagThreePage>().FindByName("cvPaymentOptions");
            // Selecting an option on step 3 starts its payment at once.
            OnMain(() => list.SelectedItem = vm.CustomPaymentOptionsCollection.Single(o => o.type == type));
        }

        /// <summary>Orders a tag paid from the wallet; returns its serial number.</summary>
        static string OrderedTag(User user)
        {
            Pay(OrderToStepThree(), CustomPaymentOptionType.StoredCredit);
            // Waiting for the status page makes sure the order is recorded before the serial is
            // read.
            PageOf<StatusPage>();
            // Last returns the newest tag when the account holds more than one.
            return TagsOf(user).Last().serialNumber;
        }

        /// <summary>Activate Tag from the menu: the serial, the registration and the first class, then Activate.</summary>
        static void Activate(string serial, string vrn = "201D555")
        {
            var vm = ViewModel<ActivateTollTagViewModel>(Menu("Activate Tag"));
            Until(() => vm.VehicleClasses.Count > 0 && vm.IsNotBusy, "the vehicle classes");
            vm.SerialNumber = serial;
            vm.VehicleRegistration = vrn;
            // Index 0 is the first vehicle class.
            OnMain(() => vm.SelectedIndex = 0);
            Tap(vm.ActivateTagCommand);
        }

        [Fact]
        public void OrderTagByStoredCreditShipsATagToTheUsersList()
        {
            var user = WithBalance(30);
            Tap(ViewModel<OrderTollTagViewModel>(Menu("Order Tag")).NavigateURLCommand);
            // The plans link opens Settings.tolltagPlansInfoUri in the phone's browser.
            Assert.Equal(Settings.tolltagPlansInfoUri, StandIn.Phone.Browsed.Single().Uri);
            var three = OrderToStepThree();
            // The first plan and class give a standard car that is not electric.
            Assert.Equal(("Prepay Standard", "Class 1 - Car", false), (three.planName, three.vehicleClassName, three.isEV));
            // No card is stored yet, so Wallet and New Card are the only options.
            Assert.Equal(new[] { "Wallet", "New Card" }, three.CustomPaymentOptionsCollection.Select(o => o.title));
            Tap(three.TermsAndConditionsCommand);
            var terms = PageOf<TermsAndConditionsPage>();
            // The terms page shows the server's terms as inline HTML.
            Assert.Equal(Server.Data.tollTagTerms, ((HtmlWebViewSource)((WebView)terms.FindByName("Browser")).Source).Html);
            // Done closes the terms and returns to step 3.
            Tap(((ToolbarItem)terms.FindByName("ToolbarDone")).Command);
            PageOf<OrderTollTagThreePage>();
            Pay(three, CustomPaymentOptionType.StoredCredit);
            var status = StatusText(PageOf<StatusPage>());
            var tag = TagsOf(user).Single();
            Assert.Equal($"Thank you! Your tag order has been processed: tag {tag.serialNumber} will ship to you within 2 business days.", status);
            // The tag has an 11-character serial, the account's registration, class ID 1 and the
            // typed address. It stays inactive until it is activated.
            Assert.Equal((11, "191D12345", 1, "1 Main Street", false), (tag.serialNumber.Length, tag.vrn, tag.vehicleClassID, tag.DeliveryAddress.addressLine1, tag.Active));
            var manage = ViewModel<ManageTollTagsViewModel>(Menu("Manage Tags"));
            Until(() => manage.TagsCollection.Count == 1, "the new tag");
            Assert.Equal(tag.serialNumber, manage.TagsCollection[0].tollTag.tagDetails.serialNumber);
            lock (Server.Sync)
                Assert.Equal(20m, user.Balance);
        }

        [Fact]
        public void OrderTagByNewCardOnThePaymentPageAndByTheStoredCard()
        {
            var user = WithBalance(0);
            Pay(OrderToStepThree(), CustomPaymentOptionType.NewCard);
            // The default gateway card pays for the first tag, and its mask becomes the first
            // tolling reference.
            Assert.Equal("Thank You! Your Tag order has been processed and will ship to you within 2 business days.", StatusText(PayOnGateway()));
            Tap(ViewModel<PaymentDetailsViewModel>(Menu("Payment Details")).AddUpdateCardCommand);
            // Storing a second card, ending 4444, adds the Stored Card option to the next order.
            PayOnGateway("5555555555554444");
            var three = OrderToStepThree();
            Assert.Equal(new[] { "Wallet", "Stored Card", "New Card" }, three.CustomPaymentOptionsCollection.Select(o => o.title));
            Pay(three, CustomPaymentOptionType.StoredCard);
            PageOf<StatusPage>();
            Assert.Equal(2, TagsOf(user).Length);
            lock (Server.Sync)
                Assert.Equal(new[] { "****4242", "****4444" }, user.Transactions.Where(t => t.area == "Tolling").Select(t => t.reference));
            // The 0.00 wallet pays for neither tag.
            Assert.Equal(0m, user.Balance);
        }

        [Fact]
        public void AnOrderNeedsTheTermsAndEnoughCredit()
        {
            var user = WithBalance(5);
            var three = OrderToStepThree();
            three.AgreeTerms = false;
            // With the terms not agreed, the order stops at a toast before any payment.
            Pay(three, CustomPaymentOptionType.StoredCredit);
            Assert.Equal("you must agree to the terms and conditions", Toast());
            three.AgreeTerms = true;
            Pay(three, CustomPaymentOptionType.StoredCredit);
            // 5.00 does not cover the 10.00 tag, so no tag is shipped.
            Assert.Equal("Your account credit (€5.00) does not cover the order (€10.00). Please top up first.", Alert());
            Assert.Empty(TagsOf(user));
        }

        [Fact]
        public void ActivateTagMakesAShippedTagActiveOnce()
        {
            var user = WithBalance(30);
            var serial = OrderedTag(user);
            // The lower-case letter and the trailing space are normalised to 202-D-777 in the
            // answer.
            Activate(serial, "202-d-777 ");
            Assert.Equal($"Tag {serial} is now active for 202-D-777.", StatusText(PageOf<StatusPage>()));
            Assert.True(TagsOf(user).Single().Active);
            // Activating the same serial a second time is refused.
            Activate(serial);
            Assert.Equal($"Tag {serial} is already active.", Alert());
        }

        [Fact]
        public void ActivateTagRefusesAnUnknownOrEmptySerial()
        {
            // One account orders the tag; then a second account, made by WithBalance(0), tries to
            // activate it.
            var stranger = OrderedTag(WithBalance(30));
            WithBalance(0);
            Activate(stranger);
            Assert.Equal($"No tag with serial number {stranger} was shipped to you. Please check the number on the tag.", Alert());
            Activate("");
            // The empty serial is refused by a toast, and no alert is added: the list still holds
            // only the unknown-serial alert.
            Assert.Equal("serial number must be 11 digits", Toast());
            Assert.Single(StandIn.Dialogs.Alerts);
        }

        [Fact]
        public void OrderTagHolderIsPaidFromTheAccountCredit()
        {
            var user = WithBalance(14);
            // 14.00 less the 10.00 tag leaves 4.00, exactly the holder's price.
            var serial = OrderedTag(user);
            var one = ViewModel<OrderTagHolderViewModel>(Menu("Order Tag Holder"));
            Until(() => one.OrderItems.Count > 0 && one.TagsList.Count > 0 && one.IsNotBusy, "the holders and the tags");
            // Index 1 is the suction-cup holder at 4.00.
            OnMain(() => one.SelectedIndex = 1);
            Assert.Equal((4.00m, "Suction-cup holder, easy to move the tag between vehicles."), (one.Price, one.Description));
            // Index 0 is the only tag, the one just ordered, whose serial the transaction text
            // names.
            one.SelectedTollTagIndex = 0;
            Tap(one.NextPageCommand);
            var two = ViewModel<OrderTagHolderViewModel>(PageOf<OrderTagHolderTwoPage>());
            Until(() => two.ContactDetails.email != "" && two.IsNotBusy, "the address");
            Tap(two.ProcessOrderCommand);
            // The first tap, with no address, raises the first alert.
            Assert.Equal("Please enter a delivery address.", Alert());
            two.ContactDetails.addressLine1 = "1 Main Street";
            Tap(two.ProcessOrderCommand);
            Assert.Equal("Thank you! Your order (€4.00) will ship to 1 Main Street within 2 business days.", StatusText(PageOf<StatusPage>()));
            lock (Server.Sync)
                Assert.Equal((0m, $"Order: Suction Tag Holder x1 ({serial})"), (user.Balance, user.Transactions.Last().transactionText));
            Tap(two.ProcessOrderCommand);
            // A third tap on the same page charges 4.00 again against 0.00 and is refused as the
            // second alert.
            Assert.Equal("Your account credit (€0.00) does not cover the order (€4.00). Please top up first.", Alert(1));
        }

        [Fact]
        public void ManageTagsShowsATagAndSavesItsUpdateAndEVDeclaration()
        {
            var user = WithBalance(15);
            // 15.00 less the 10.00 tag leaves 5.00, and the tag then shows on the grey list with a
            // low-balance reason.
            var serial = OrderedTag(user);
            Activate(serial);
            PageOf<StatusPage>();
            Menu("Quick Links");
            // Here Manage Tags is reached from the quick links page, not from the menu.
            Tap(ViewModel<BalanceViewModel>(PageOf<BalancePage>()).NavigateTollTagCommand);
            var detail = OpenTag();
            Assert.Equal((true, true, "Low balance: please top up your account."), (detail.TollTag.tollTag.onWhiteList, detail.TollTag.tollTag.onGreyList, detail.TollTag.tollTag.grayListReason));
            Assert.Equal(0, detail.SelectedIndex);
            Until(() => detail.EVClasses.Count > 0, "the EV classes");
            Assert.False(detail.EVApproved);
            // The new registration and reference are set on the loaded tag and sent by Update
            // together with class index 2.
            detail.TollTag.tollTag.tagDetails.vrn = "203-D-1";
            detail.TollTag.tollTag.tagDetails.thirdPartyReference = "rental";
            OnMain(() => detail.SelectedIndex = 2);
            Tap(detail.UpdateTagCommand);
            Assert.Equal($"Tag {serial} has been updated.", StatusText(PageOf<StatusPage>()));
            detail.SelectedEVClassIndex = 1;
            // The EV declaration is sent separately, with EV class index 1. The approval is
            // checked only after the tag is reopened.
            Tap(detail.UpdateEVCommand);
            Until(() => StatusText(PageOf<StatusPage>()) == $"Tag {serial} is now declared as an electric vehicle.", "the EV declaration");
            lock (Server.Sync)
                user.Balance = 50;
            Tap(ViewModel<BalanceViewModel>(Menu("Quick Links")).NavigateTollTagCommand);
            detail = OpenTag();
            Assert.Equal(("203-D-1", "rental", false), (detail.TollTag.tollTag.tagDetails.vrn, detail.TollTag.tollTag.tagDetails.thirdPartyReference, detail.TollTag.tollTag.onGreyList));
            // The reopened tag keeps the saved registration, the reference and class index 2.
            Assert.Equal(2, detail.SelectedIndex);
            Until(() => detail.EVApproved, "the EV approval");
        }

        /// <summary>Taps the only tag on Manage Tags and returns the detail page's view model once its classes are in.</summary>
        static ManageTollTagsDetailViewModel OpenTag()
        {
            var page = PageOf<ManageTollTagsPage>();
            var vm = ViewModel<ManageTollTagsViewModel>(page);
            // OpenTag suits only accounts holding exactly one tag.
            Until(() => vm.TagsCollection.Count == 1 && vm.IsNotBusy, "the tag");
            OnMain(() => ((CollectionView)page.FindByName("cvTollTags")).SelectedItem = vm.TagsCollection[0]);
            var detail = ViewModel<ManageTollTagsDetailViewModel>(PageOf<ManageTollTagsDetailPage>());
            // The detail view model is returned only once its vehicle classes have loaded, so
            // SelectedIndex reflects the tag's class.
            Until(() => detail.VehicleClasses.Count > 0 && detail.IsNotBusy, "the vehicle classes");
            return detail;
        }
    }
}
