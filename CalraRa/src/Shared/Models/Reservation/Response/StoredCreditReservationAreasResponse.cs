/*
 * Service reply listing stored-credit reservation areas. status is built with RCResponse's
 * two-argument constructor, and areas is exposed as IEnumerable though it starts as a List.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.Reservation.Response
{
    public class StoredCreditReservationAreasResponse
    {
        public StoredCreditReservationAreasResponse()
        {
            status = new RCResponse(0, "");
            areas = new List<StoredCreditReservationArea>();
        }

        public RCResponse status { get; set; }
        public IEnumerable<StoredCreditReservationArea> areas { get; set; }
    }
}
