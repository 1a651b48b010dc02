/*
 * Response for completed reservations: a status plus a list of ReservationOverview entries, which
 * starts empty rather than null.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class CompletedReservationsResponse
    {
        public RCResponse status { get; set; }
        public List<ReservationOverview> productsOverview { get; set; }

        public CompletedReservationsResponse()
        {
            status = new RCResponse();
            productsOverview = new List<ReservationOverview>();
        }
    }
}
