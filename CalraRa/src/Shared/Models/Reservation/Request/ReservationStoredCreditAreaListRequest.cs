/*
 * Carries only a user reference, which starts as an empty string.
 */
namespace CalraRa.Shared.Models.Reservation.Request
{
    public class ReservationStoredCreditAreaListRequest
    {
        public ReservationStoredCreditAreaListRequest()
        {
            userReference = "";
        }

        public string userReference { get; set; }
    }
}
