/*
 * Response for the app closure check: a status built from zero and empty text, a flag for showing
 * the notice, and its details, which are non-null after construction.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.AppClosure.Response
{
    public class AppClosureNotificationResponse
    {
        public RCResponse status { get; set; }
        public bool showAppClosureNotification { get; set; }
        public ClosureNote details { get; set; }

        public AppClosureNotificationResponse()
        {
            status = new RCResponse(0, "");
            showAppClosureNotification = false;
            details = new ClosureNote();
        }
    }
}
