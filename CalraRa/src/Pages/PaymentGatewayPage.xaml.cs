/*
 * Shows a payment gateway web page in a WebView and turns navigations to recognised result URLs
 * into a pushed StatusPage with a matching message. The constructor loads the URL, webOnNavigating
 * inspects each URL the page navigates to, and the back button pushes a cancellation status
 * instead of leaving.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentGatewayPage : ContentPage
    {
        /// <summary>
        /// PaymentGateway Page
        /// </summary>
        /// <param name="url">url and parameters to the payment gateway page</param>
        /// <param name="title">Title to this Page</param>
        public PaymentGatewayPage(string url, string title = "Secure Payment")
        {
            InitializeComponent();
            // Browser only exists after InitializeComponent, so the order matters; the string
            // converts to a URL web source.
            Browser.Source = url;

            Title = title;
        }

        /// <summary>
        /// The same page for callers that also pass the id of what is being paid for (-1 for
        /// none); the id is not used by the page itself.
        /// </summary>
        public PaymentGatewayPage(string url, long id, string title) : this(url, title)
        {
        }

        /// <summary>
        /// Handle BackButtonPressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true suppresses the default back navigation, so the user always lands on
            // the cancellation status page rather than the previous page.
            Device.BeginInvokeOnMainThread(async() =>
            {
                await Navigation.PushAsync(new StatusPage("Payment Cancelled", ""));
            });

            return true;
        }

        /// <summary>
        /// Handle Browser's On Navigating
        /// </summary>
        void webOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            string msg = string.Empty;
            string url = e.Url;

            // Matching is a case-insensitive substring test on the whole URL. Only the tag,
            // new-card and top-up checks form an else-if chain; the others are independent, so one
            // URL can push more than one status page.
            if (url.ToLower().Contains("parking_success"))
            {  
                msg = string.Format("Successfully Parked");
                SendToSuccessPage(msg);
            }

            if (url.ToLower().Contains("tag_order_success"))
            {
                msg = string.Format("Thank You! Your Tag order has been processed and will ship to you within 2 business days.");
                SendToSuccessPage(msg);
            }
            else if(url.ToLower().Contains("newcardadded"))
            {
                msg = string.Format("Card Successfully Stored");
                SendToSuccessPage(msg);
            }
            else if (url.ToLower().Contains("topup_success"))
            {
                msg = "Topup Successful";
                SendToSuccessPage(msg);
            }

            if (url.ToLower().Contains("reservationbooking_success"))
            {
                msg = string.Format("Booking Successful");
                SendToSuccessPage(msg);
                return;
            }

            // This runs before the cancel check and returns, so a URL containing both "fail" and
            // "cancel" shows only the error message.
            if (url.ToLower().Contains("fail"))
            {
                msg = "Sorry, an unexpected error has occured while trying to process your request. Please contact our customer support team for assistance.";
                SendToSuccessPage(msg);
                return;
            }

            if (url.ToLower().Contains("cancel"))
            {
                msg = "You have cancelled the payment. No further action was taken.";
                SendToSuccessPage(msg);
            }
        }


        /// <summary>
        /// Callers do not await this, and the navigation is not cancelled, so the WebView still
        /// loads the URL while the status page is pushed.
        /// </summary>
        async void SendToSuccessPage(string msg)
        {
            await Navigation.PushAsync(new StatusPage(msg, ""));
        }
    }
}
