// Stand-in for the app's backend: the toll tags the operator shipped, whose they are and their state.
using System.Collections.Generic;
using System.Linq;

namespace CalraRaApi
{
    public partial class Store
    {
        /// <summary>Every tag shipped, in order; a tag is known to its owner only.</summary>
        public List<TollTagRecord> TollTags { get; } = new List<TollTagRecord>();

        /// <summary>The user's tag with this serial number, or null (call under lock).</summary>
        public TollTagRecord TollTagOf(User user, string serialNumber) =>
            TollTags.FirstOrDefault(t => t.Owner == user && t.serialNumber == (serialNumber ?? "").Trim());

        /// <summary>Ships a new, not yet active tag to the user, with the next serial number (call under lock).</summary>
        public TollTagRecord ShipTollTag(User user, string vrn, int vehicleClassID, string thirdPartyReference, ContactDetails deliveryAddress)
        {
            var tag = new TollTagRecord
            {
                Owner = user,
                serialNumber = (Data.tollTagFirstSerial + TollTags.Count).ToString(),
                vrn = vrn,
                vehicleClassID = vehicleClassID,
                thirdPartyReference = thirdPartyReference ?? "",
                DeliveryAddress = deliveryAddress
            };
            TollTags.Add(tag);
            return tag;
        }
    }

    public class TollTagRecord
    {
        public User Owner { get; set; }
        public string serialNumber { get; set; } = "";
        public string vrn { get; set; } = "";
        public int vehicleClassID { get; set; }
        public string thirdPartyReference { get; set; } = "";
        public ContactDetails DeliveryAddress { get; set; }
        /// <summary>Set by activation: an active tag is on the white list.</summary>
        public bool Active { get; set; }
        /// <summary>The EV class declared for the tag's vehicle; 0 when none.</summary>
        public int EVClassID { get; set; }
    }
}
