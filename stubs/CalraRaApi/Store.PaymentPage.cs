// Stand-in for the app's backend: the card payments waiting on the payment page.
using System;
using System.Collections.Generic;
using CalraRaApi.Routes;
using Microsoft.AspNetCore.Http;

namespace CalraRaApi
{
    public partial class Store
    {
        public Dictionary<string, CardPayment> CardPayments { get; } = new Dictionary<string, CardPayment>();

        /// <summary>
        /// A pending card payment; returns the payment page's absolute address on this server, for
        /// the answer's paymentHandlingRedirectURI.
        /// </summary>
        public string NewCardPayment(HttpRequest request, string description, ReturnURIs returnURIs, Action<string> complete)
        {
            var id = Guid.NewGuid().ToString("N");
            CardPayments[id] = new CardPayment
            {
                Description = description,
                SuccessURI = returnURIs?.successURI ?? "",
                FailURI = returnURIs?.failURI ?? "",
                CancelURI = returnURIs?.cancelURI ?? "",
                Complete = complete
            };
            return $"{request.Scheme}://{request.Host}/PRTAPI/Pay/{id}";
        }
    }

    /// <summary>The request's returnURIs, as the app's ReturnURI model names them.</summary>
    public class ReturnURIs
    {
        public string successURI { get; set; }
        public string failURI { get; set; }
        public string cancelURI { get; set; }
    }
}
