/*
 * Response joining a status with a list of AreaCoordinates.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.Models.Reservation.ReservationResponse
{
    public class AreaCoordinatesResponse
    {
        /// <summary>
        /// The parameterless constructor creates both fields empty.
        /// </summary>
        public RCResponse status {get; set; }
        public List<AreaCoordinates> areaCoordinates { get; set; }

        public AreaCoordinatesResponse()
        {
            status = new RCResponse();
            areaCoordinates = new List<AreaCoordinates>();
        }

        /// <summary>
        /// Keeps the given status and list references as they are, so a null argument leaves that
        /// field null and later edits to the list show here.
        /// </summary>
        public AreaCoordinatesResponse(RCResponse _status, List<AreaCoordinates> _areaCoordinates)
        {
            status = _status;
            areaCoordinates = _areaCoordinates;
        }
    }
}
