/*
 * A status and a terms text string, which starts empty.
 */
namespace CalraRa.ResponseModels
{
    public class TermsAndConditionsResponse
    {
        public RCResponse status { get; set; }
        public string text { get; set; }

        public TermsAndConditionsResponse()
        {
            status = new RCResponse();
            text = "";
        }
    }
}
