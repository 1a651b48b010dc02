/*
 * Request naming a user reference and a vrn to confirm; both start as empty strings.
 */
namespace CalraRa.Models.Tolling.TollingRequest
{
    public class VehicleDetailsConfirmRequest
    {
        public string userReference { get; set; }
        public string vrn { get; set; }

        public VehicleDetailsConfirmRequest()
        {
            userReference = "";
            vrn = "";
        }
    }
}
