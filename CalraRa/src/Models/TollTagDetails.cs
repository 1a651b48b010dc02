/*
 * Identifies a toll tag by its serial number, VRN, vehicle class and an optional third-party
 * reference.
 */
using Newtonsoft.Json;

namespace CalraRa.Models
{
    public class TollTagDetails
    {
        public string serialNumber { get; set; }
        public string vrn { get; set; }
        public int vehicleClassID { get; set; }
        public string thirdPartyReference { get; set; }

        /// <summary>
        /// Built on each read from serialNumber and vrn, so "123" and "AB1" give "123 - AB1";
        /// JsonIgnore keeps it out of Json.NET output.
        /// </summary>
        [JsonIgnore]
        public string displayText
        {
            get
            {
                return serialNumber + " - " + vrn;
            }
        }

        public TollTagDetails()
        {
            serialNumber = "";
            vrn = "";
            vehicleClassID = 0;
            thirdPartyReference = "";
        }

        /// <summary>
        /// The arguments come in a different order from the properties: the vehicle class comes
        /// before vrn.
        /// </summary>
        public TollTagDetails(string serialNumber, int vehicleClassID, string vrn, string optionalReference)
        {
            this.serialNumber = serialNumber;
            this.vehicleClassID = vehicleClassID;
            this.vrn = vrn;
            this.thirdPartyReference = optionalReference;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public TollTagDetails(TollTagDetails tollDetails)
        {
            // Copies each of the four fields in turn; a null argument throws
            // NullReferenceException here.
            this.serialNumber = tollDetails.serialNumber;
            this.vehicleClassID = tollDetails.vehicleClassID;
            this.vrn = tollDetails.vrn;
            this.thirdPartyReference = tollDetails.thirdPartyReference;
        }



    }
}
