/*
 * Points to access details by a confirmed reservation ID, which is a long, and an access reference
 * string; the default constructor sets 0 and empty, and the other copies both arguments.
 */
namespace CalraRa.Models
{
    public class ProductAccessDetailsRequest
    {
        public long confirmedReservationID { get; set; }
        public string productAccessReference { get; set; }

        public ProductAccessDetailsRequest()
        {
            confirmedReservationID = 0;
            productAccessReference = "";
        }
        public ProductAccessDetailsRequest(long reservationID, string accessRef)
        {
            confirmedReservationID = reservationID;
            productAccessReference = accessRef;
        }
    }
}
