/*
 * Backs the payment details screen, which shows a stored card or lets the user add, replace or
 * remove one. GetStoredCards loads the cards and sets HasCards, StoredCardResponse and ButtonText
 * for binding. RemoveCard later reads the first card's ID from that stored response, so a load
 * must succeed first. AddUpdateCard asks the server for a payment redirect and opens it in
 * PaymentGatewayPage, while removal runs only after a yes/no confirmation. Exceptions from all
 * three server calls go to CrashError.
 */
using CalraRa.Models;
using CalraRa.ResponseModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalraRa.Pages;
using CalraRa.Shared.Models.Payment;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class PaymentDetailsViewModel : ViewModelBase
    {
        public PaymentDetailsViewModel() : base(null) {
            Title = "Payment Details";
        }

        public PaymentDetailsViewModel(INavigation navigation) : base(navigation) {
            Title = "Payment Details";
        }

        /// <summary>
        /// True when the last completed load returned at least one card.
        /// </summary>
        bool hasCards;

        StoredCardsResponse storedCardResponse = new StoredCardsResponse();

        string buttonText = "";



        public StoredCardsResponse StoredCardResponse
        {
            get { return storedCardResponse; }
            set { SetProperty(ref storedCardResponse, value); }
        }

        public string ButtonText
        {
            get { return buttonText; }
            set { SetProperty(ref buttonText, value); }
        }

        public bool HasCards
        {
            get { return hasCards; }
            set { SetProperty(ref hasCards, value); }
        }

        #region Commands

        public ICommand GetStoredCardsCommand => new Command(async () => await GetStoredCards());

        public ICommand AddUpdateCardCommand => new Command(async () => await AddUpdateCard());

        public ICommand RemoveCardCommand => new Command(async () => await ConfirmDeletion());
        #endregion



        public async Task GetStoredCards()
        {

            // Drops a request while a load is already running, so repeated taps do not start
            // overlapping calls.
            if (IsBusy) return;
            try {
                IsBusy = true;
               

                var response = await RestService.Shared.Payment_GetStoredCards();
                // A null or empty card list counts as no cards; in that case StoredCardResponse
                // keeps whatever it held before.
                if (response.storedCards != null && response.storedCards.Count > 0)
                {
                    HasCards = true;
                    StoredCardResponse = response;
                    ButtonText = "Change";

                }
                else
                {
                    HasCards = false;
                    ButtonText = "Add Card";
                }
             
            } catch (Exception ex) {
                CrashError(ex);
                return;
            }
            finally
            {
                IsBusy = false;
            }
           
        }


        async Task AddUpdateCard()
        {

            try {
                
                // The loading overlay stays up until the finally block, which hides it on success,
                // failure and exception alike.
                UserDialogs.Instance.ShowLoading("Re-directing to secure payment", MaskType.Clear);

                var returnURIs = new ReturnURI
                {
                    successURI = Settings.addCardReturnUri,
                };

                var request = new StoreNewCardRequest
                {
                    returnURIs = returnURIs
                };
                var response = await RestService.Shared.Payment_StoreNewCard(request);
                if (response.status.success)
                {

                    // On success the payment handling URI from the server is opened in
                    // PaymentGatewayPage; otherwise the server's status text is shown in an alert.
                    await Navigation.PushAsync(new PaymentGatewayPage(response.paymentHandlingRedirectURI, -1, "Secure Payment"));
                    return;
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response, null, null);
                    return;
                }

            }
            catch (Exception ex)
            {
                CrashError(ex);
                return;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }


        }


        async Task RemoveCard()
        {

            try {


                
                UserDialogs.Instance.ShowLoading("Removing Card...", MaskType.Clear);


                // Only the first stored card is removed; if no cards were loaded, First() throws
                // InvalidOperationException, which the catch reports via CrashError.
                var request = new RemoveCardRequest
                {
                    storedCardID = StoredCardResponse.storedCards.First().storedCardID

                };

               

                var response = await RestService.Shared.Payment_RemoveCard(request);
                if (response.success)
                {

                    // A successful removal shows the server's message on StatusPage instead of
                    // reloading the card list here.
                    await Navigation.PushAsync(new StatusPage(response.response));
                    return;
                }
                else
                {
                    UserDialogs.Instance.Alert(response.response, null, null);
                    return;
                }
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return;
            }
            finally {
                UserDialogs.Instance.HideLoading();
            }
        }

        async Task ConfirmDeletion()
        {
            var message = string.Format("Are you sure you wish to delete this card?");
            // ConfirmAsync yields true for Yes and false for No, so only Yes leads to RemoveCard.
            var response = await UserDialogs.Instance.ConfirmAsync(message, "Delete Card?", "Yes", "No");

            if (response)
            {
                await RemoveCard();
            }
        }



    }
}
