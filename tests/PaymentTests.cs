/*
 * Exercises topping up, stored cards, auto topup, transaction history and statements through the
 * same harness as the parking tests. Each answer is checked on screen and against the server's
 * user record. Topup opens the page and waits for its options. Choose selects an option in the
 * CollectionView, which starts that payment at once: new-card payments finish on the gateway page,
 * while stored cards and Google Pay go straight to a status page. Counting alerts before a step
 * and reading by that index picks out the alert the step raised.
 */
using System;
using System.Linq;
using CalraRa.Pages;
using CalraRa.Shared.Models.Payment;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xunit;
using static CalraRa.Tests.Run;

namespace CalraRa.Tests
{
    public class PaymentTests
    {
        /// <summary>Opens Topup from the menu and waits for its options.</summary>
        static (TopupPage page, TopupViewModel vm) Topup()
        {
            var page = (TopupPage)Menu("Topup");
            var vm = ViewModel<TopupViewModel>(page);
            // Options load asynchronously, so reading or selecting one before this wait could find
            // an empty list.
            Until(() => vm.CustomPaymentOptionsCollection.Count > 0, "the payment options");
            return (page, vm);
        }

        /// <summary>Taps the payment option of this type on the Topup page.</summary>
        static void Choose(TopupPage page, CustomPaymentOptionType type) => OnMain(() =>
            ((CollectionView)page.FindByName("cvPaymentOptions")).SelectedItem =
                ((TopupViewModel)page.BindingContext).CustomPaymentOptionsCollection.Single(o => o.type == type));

        /// <summary>Taps Home on the status page and reads the balance on the quick links page.</summary>
        static string HomeBalance(StatusPage status)
        {
            // The Home button is pressed through its controller on the main thread, which opens
            // the quick links page.
            OnMain(() => ((IButtonController)status.FindByName("btnHome")).SendClicked());
            var vm = ViewModel<BalanceViewModel>(PageOf<BalancePage>());
            // Returning null while the balance text is still empty keeps Until waiting for the
            // loaded value, such as "€20.00".
            return Until(() => vm.Balance != "" ? vm.Balance : null, "the balance");
        }

        /// <summary>Stores a card through Payment Details and the payment page.</summary>
        static StatusPage StoreCard(string card = "4242424242424242")
        {
            // Add or update card opens the gateway page, where PayOnGateway enters the number. The
            // default number gives the mask ****4242.
            Tap(ViewModel<PaymentDetailsViewModel>(Menu("Payment Details")).AddUpdateCardCommand);
            return PayOnGateway(card);
        }

        [Fact]
        public void TopupByNewCardRaisesTheBalanceOnQuickLinks()
        {
            var email = LoggedIn();
            var (page, vm) = Topup();
            // The limits are €10.00 and €500.00; amounts outside them are refused before any
            // payment starts.
            Assert.Equal("Minimum topup amount is €10.00, maximum is €500.00", vm.MinText);
            // A new account has no stored card, so only New Card and Google Pay are offered.
            Assert.Equal(new[] { "New Card", "Google Pay" }, vm.CustomPaymentOptionsCollection.Select(o => o.title));
            // The amount is set before choosing, because choosing starts the payment.
            vm.SelectedAmount = "20";
            Choose(page, CustomPaymentOptionType.NewCard);
            Assert.Equal("Topup Successful", StatusText(PayOnGateway()));
            Assert.Equal("€20.00", HomeBalance(PageOf<StatusPage>()));
            lock (Server.Sync)
                Assert.Equal(20m, Server.FindByEmail(email).Transactions.Single().credit);
        }

        [Fact]
        public void TopupByTheStoredCard()
        {
            LoggedIn();
            StoreCard();
            var (page, vm) = Topup();
            // The stored card's mask appears as the option's subtitle.
            Assert.Equal("****4242", vm.CustomPaymentOptionsCollection.Single(o => o.type == CustomPaymentOptionType.StoredCard).subtitle);
            vm.SelectedAmount = "50";
            Choose(page, CustomPaymentOptionType.StoredCard);
            // A stored card pays without the gateway page and goes straight to the status page.
            Assert.Equal("Your account has been topped up by €50.00.", StatusText(PageOf<StatusPage>()));
            Assert.Equal("€50.00", HomeBalance(PageOf<StatusPage>()));
        }

        [Fact]
        public void TopupRefusals()
        {
            var email = LoggedIn();
            StoreCard();
            var (page, vm) = Topup();
            vm.SelectedAmount = "5";
            Choose(page, CustomPaymentOptionType.NewCard);
            // 5 is below the €10.00 minimum, so the toast repeats MinText.
            Assert.Equal(vm.MinText, Toast());
            vm.SelectedAmount = "";
            Choose(page, CustomPaymentOptionType.StoredCard);
            // Skip(1) reads the second toast, the one the empty amount raised.
            Assert.Equal("topup amount is required", Until(() => StandIn.Dialogs.Toasts.Skip(1).FirstOrDefault()));
            // The card is removed elsewhere after the page listed it: the server refuses it.
            lock (Server.Sync)
                Server.CardsOf(Server.FindByEmail(email)).Clear();
            vm.SelectedAmount = "20";
            int alerts = StandIn.Dialogs.Alerts.Count;
            Choose(page, CustomPaymentOptionType.StoredCard);
            Assert.Equal("This card is not stored on your account.", Alert(alerts));
            // The refused payment leaves the user on the Topup page. No transaction exists, not
            // even from storing the card.
            Assert.Same(page, Run.Page);
            lock (Server.Sync)
                Assert.Empty(Server.FindByEmail(email).Transactions);
        }

        [Fact]
        public void GooglePayTopupPaysOnlyWhenGooglePayPays()
        {
            LoggedIn();
            var (page, vm) = Topup();
            vm.SelectedAmount = "20";
            int alerts = StandIn.Dialogs.Alerts.Count;
            Choose(page, CustomPaymentOptionType.GooglePay);
            // Without a payment token, Google Pay refuses and nothing is credited.
            Assert.Equal("Google Pay is not available on this device.", Alert(alerts));
            StandIn.GooglePay.PaymentToken = "gpay-token-1";
            Choose(page, CustomPaymentOptionType.GooglePay);
            Assert.Equal("Your account has been topped up by €20.00.", StatusText(PageOf<StatusPage>()));
            // The amount passed to Google Pay is the plain "20", while the screens show "€20.00".
            Assert.Equal("20", StandIn.GooglePay.LastSetting.totalPrice);
            Assert.Equal("€20.00", HomeBalance(PageOf<StatusPage>()));
        }

        [Fact]
        public void AutoTopupAmountIsSavedAndReadBack()
        {
            LoggedIn();
            var vm = ViewModel<AutoTopupPreferenceViewModel>(Menu("Auto Topup Preference"));
            Until(() => vm.AmountAndThreshold != "", "the current amount");
            // The amount choices are fixed; index 3 is 50.
            Assert.Equal(new[] { 10m, 20m, 30m, 50m, 100m }, vm.Amounts.topUpAmounts);
            Assert.Equal("Current amount €0.00, threshold €5.00", vm.AmountAndThreshold);
            // Saving with nothing chosen only raises a toast.
            Tap(vm.SaveCommand);
            Assert.Equal("please choose an amount", Toast());
            OnMain(() => vm.AmountsSelectedIndex = 3);
            Tap(vm.SaveCommand);
            Assert.Equal("Your auto topup amount is now €50.00.", StatusText(PageOf<StatusPage>()));
            vm = ViewModel<AutoTopupPreferenceViewModel>(Menu("Auto Topup Preference"));
            Until(() => vm.AmountAndThreshold == "Current amount €50.00, threshold €5.00", "the saved amount");
            // Reopening the page reads the saved 50 back and maps it to index 3 again.
            Assert.Equal(3, vm.AmountsSelectedIndex);
        }

        [Fact]
        public void PaymentDetailsStoresChangesAndRemovesTheCard()
        {
            var email = LoggedIn();
            var vm = ViewModel<PaymentDetailsViewModel>(Menu("Payment Details"));
            Until(() => vm.ButtonText == "Add Card", "no card");
            // A second store replaces the first card: after both, only ****4242 is left.
            Assert.Equal("Card Successfully Stored", StatusText(StoreCard("4000056655665556")));
            Assert.Equal("Card Successfully Stored", StatusText(StoreCard()));
            vm = ViewModel<PaymentDetailsViewModel>(Menu("Payment Details"));
            Until(() => vm.HasCards, "the card");
            Assert.Equal("****4242", vm.StoredCardResponse.storedCards.Single().cardMask);
            // Once a card is stored, the add button reads Change.
            Assert.Equal("Change", vm.ButtonText);
            // The yes answers the removal confirmation that the tap raises.
            StandIn.Dialogs.ConfirmAnswers.Enqueue(true);
            Tap(vm.RemoveCardCommand);
            Assert.Equal("Card ****4242 has been removed.", StatusText(PageOf<StatusPage>()));
            lock (Server.Sync)
                Assert.Empty(Server.CardsOf(Server.FindByEmail(email)));
            vm = ViewModel<PaymentDetailsViewModel>(Menu("Payment Details"));
            Until(() => vm.ButtonText == "Add Card", "no card");
            Assert.False(vm.HasCards);
        }

        [Fact]
        public void NewCardFailsOrIsCancelledOnThePaymentPage()
        {
            var email = LoggedIn();
            Tap(ViewModel<PaymentDetailsViewModel>(Menu("Payment Details")).AddUpdateCardCommand);
            // The gateway refuses this number, and no card is stored.
            Assert.StartsWith("Sorry, an unexpected error", StatusText(PayOnGateway("4242424242424241")));
            var (page, vm) = Topup();
            vm.SelectedAmount = "20";
            Choose(page, CustomPaymentOptionType.NewCard);
            // Cancelling on the gateway page ends the topup without a charge.
            Assert.Equal("You have cancelled the payment. No further action was taken.", StatusText(PayOnGateway(cancel: true)));
            lock (Server.Sync)
            {
                Assert.Empty(Server.CardsOf(Server.FindByEmail(email)));
                Assert.Empty(Server.FindByEmail(email).Transactions);
            }
        }

        [Fact]
        public void TransactionHistoryGroupsFiltersAndOpensATransaction()
        {
            var email = LoggedIn();
            lock (Server.Sync)
            {
                var user = Server.FindByEmail(email);
                // AddTransaction takes the credit before the debit: this is a 20 credit, and the
                // next is a 2.50 debit.
                Server.AddTransaction(user, 20, 0, "Topup - Card");
                Server.AddTransaction(user, 0, 2.5m, "Parking", "Zone 1", 1, 0, "P-1");
                var old = Server.AddTransaction(user, 30, 0, "Topup - Google Pay");
                // The date is backdated 40 days and the formatted text rewritten to match. The
                // default view then leaves this record out, while the three-month filter includes
                // it.
                old.Date = DateTime.UtcNow.AddDays(-40);
                old.transactionDateTime = old.Date.ToString("dd/MM/yyyy HH:mm");
            }
            var page = (TransactionsPage)Menu("Transaction History");
            var vm = ViewModel<TransactionViewModel>(page);
            Until(() => vm.transactionsGrouped.Count > 0, "the transactions");
            // The default list shows only the two recent transactions, in reverse of the order
            // they were added.
            Assert.Equal(new[] { "Parking", "Topup - Card" }, vm.transactions.Select(t => t.transactionText));
            // Both recent transactions fall on today, so there is one group, keyed by the long
            // date.
            Assert.Equal(DateTime.UtcNow.ToString("dd MMMM yyyy"), vm.transactionsGrouped.Single().Key);
            var list = (ListView)page.FindByName("lvTransactions");
            var selector = (DataTemplateSelector)list.ItemTemplate;
            // The template selector picks the debit template for the parking charge and the credit
            // template for the topup.
            Assert.Equal("TransactionDebitTemplate", selector.SelectTemplate(vm.transactions[0], list).CreateContent().GetType().Name);
            Assert.Equal("TransactionCreditTemplate", selector.SelectTemplate(vm.transactions[1], list).CreateContent().GetType().Name);

            StandIn.Dialogs.ActionAnswers.Enqueue("3 Months Ago");
            ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == "Filter")).Activate();
            // The three-month filter adds the backdated topup, which makes a second date group.
            Until(() => vm.transactions.Count == 3, "the older transaction");
            Assert.Equal(2, vm.transactionsGrouped.Count);

            // transactions[0] is still the parking charge, so its detail page shows reference P-1
            // and the 2.50 debit.
            OnMain(() => list.SelectedItem = vm.transactions[0]);
            var detail = ViewModel<TransactionDetailViewModel>(PageOf<TransactionDetailPage>());
            Assert.Equal("P-1", detail.Transaction.reference);
            Assert.Equal(2.5m, detail.Transaction.debit);
        }

        [Fact]
        public void StatementIsEmailedAndTheAnswerShown()
        {
            var email = LoggedIn();
            var page = (TransactionsPage)Menu("Transaction History");
            int alerts = StandIn.Dialogs.Alerts.Count;
            ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == "Email")).Activate();
            // A new account's statement holds no transactions. The server records one statement
            // for this email address.
            Assert.Equal("A statement of 0 transactions has been sent to " + email + ".", Alert(alerts));
            lock (Server.Sync)
                Assert.Equal(email, Server.Statements.Single(s => s.email == email).email);
        }
    }
}
