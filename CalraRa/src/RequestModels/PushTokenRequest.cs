/*
 * Links a push token string to a user reference, both starting empty.
 */
namespace CalraRa.RequestModels
{
    public class PushTokenRequest
    {
        public string userReference { get; set; }
        public string token { get; set; }

        public PushTokenRequest()
        {
            userReference = "";
            token = "";
        }
    }
}
