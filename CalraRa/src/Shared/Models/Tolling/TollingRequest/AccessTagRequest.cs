/*
 * Pairs a user reference with a serial number string; both start empty.
 */
namespace CalraRa.Shared.Models.Tolling.TollingRequest
{
    public class AccessTagRequest
    {
        public AccessTagRequest()
        {
            userReference = "";
            serialNumber = "";
        }

        public string userReference { get; set; }
        public string serialNumber { get; set; }
    }
}
