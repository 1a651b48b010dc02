/*
 * Parking payment details plus return URIs for paying by a new card, both created at construction.
 */
using CalraRa.Models;

namespace CalraRa.RequestModels
{
    public class ParkUserNewCardRequest
    {
        public ReturnURI returnURIs { get; set; }
        public ParkingPaymentDetails details { get; set; }

        public ParkUserNewCardRequest()
        {
            returnURIs = new ReturnURI();
            details = new ParkingPaymentDetails();
        }
    }
}
