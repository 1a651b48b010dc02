/*
 * Carries only a user reference, which starts as an empty string.
 */
namespace CalraRa.Shared.Models.Tolling.TollingRequest
{
    public class AccessTagListRequest
    {
        public AccessTagListRequest()
        {
            userReference = "";
        }

        public string userReference { get; set; }
    }
}
