/*
 * Response joining a status with one AreaDetails object; both are created by the constructor.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Models.Reservation
{
    public class AreaDetailsResponse
    {
        public RCResponse status { get; set; }
        public AreaDetails details { get; set; }

        public AreaDetailsResponse()
        {
            status = new RCResponse();
            details = new AreaDetails();
        }
    }
}
