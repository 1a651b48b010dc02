/*
 * Response joining a status with the AccessDetails of a product; both are created by the
 * constructor.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Models.Reservation
{
    public class ProductAccessDetailsResponse
    {
        public RCResponse status { get; set; }
        public AccessDetails details { get; set; }

        public ProductAccessDetailsResponse()
        {
            status = new RCResponse();
            details = new AccessDetails();
        }
    }
}
