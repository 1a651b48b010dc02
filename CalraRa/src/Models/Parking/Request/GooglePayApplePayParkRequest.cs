/*
 * Pairs a payment token string with ParkAdditionalVehicleRequest details from the shared
 * vehicle-management models; the details object is created up front.
 */
using CalraRa.Shared.Models.VehicleManagement.Request;

namespace CalraRa.Models.Parking.Request
{
    public class GooglePayApplePayParkRequest
    {
        public string paymentToken { get; set; }
        public ParkAdditionalVehicleRequest details { get; set; }

        public GooglePayApplePayParkRequest()
        {
            paymentToken = "";
            details = new ParkAdditionalVehicleRequest();
        }
    }
}
