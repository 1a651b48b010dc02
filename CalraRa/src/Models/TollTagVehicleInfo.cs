/*
 * Vehicle data for a toll tag: a vrn, a thirdPartyReference and a vehicle class ID. The strings
 * start empty and the class ID starts at 0.
 */
namespace CalraRa.Models
{
    public class TollTagVehicleInfo
    {
        public string vrn { get; set; }
        public string thirdPartyReference { get; set; }
        public int vehicleClassID { get; set; }

        public TollTagVehicleInfo()
        {
            vrn = "";
            vehicleClassID = 0;
            thirdPartyReference = "";
        }
    }
}
