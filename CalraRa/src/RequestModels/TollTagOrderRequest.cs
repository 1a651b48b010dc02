/*
 * A toll tag order: the number of tags, the account type, information for each vehicle, and a
 * delivery address.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.RequestModels
{
    public class TollTagOrderRequest
    {
        public int numberOfTollTags { get; set; }
        public int accountTypeID { get; set; }
        public List<TollTagVehicleInfo> tollTagVehicleInformation { get; set; }
        public ContactDetails deliveryAddress { get; set; }

        /// <summary>
        /// The list and the address are created here, so a new order has no null members.
        /// </summary>
        public TollTagOrderRequest()
        {
            numberOfTollTags = 0;
            accountTypeID = 0;
            tollTagVehicleInformation = new List<TollTagVehicleInfo>();
            deliveryAddress = new ContactDetails();
        }

        /// <summary>
        /// Stores the count, account type, list and address as passed; the list is the caller's own
        /// list, not a copy.
        /// </summary>
        public TollTagOrderRequest(int numTollTags, int accountTypeID, bool agreeTerms, List<TollTagVehicleInfo> vehicleInfo, ContactDetails deliveryAddress)
        {
            numberOfTollTags = numTollTags;
            this.accountTypeID = accountTypeID;
            tollTagVehicleInformation = vehicleInfo;
            this.deliveryAddress = deliveryAddress;
        }
    }
}
