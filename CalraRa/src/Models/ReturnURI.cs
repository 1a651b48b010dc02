/*
 * Success, fail and cancel URIs; only successURI starts empty, while the other two get fixed
 * defaults.
 */
namespace CalraRa.Models
{
    public class ReturnURI
    {
        public string successURI { get; set; }
        public string failURI { get; set; }
        public string cancelURI { get; set; }

        public ReturnURI()
        {
            successURI = "";
            failURI = "https://payment/fail";
            cancelURI = "https://payment/cancel";
        }
    }
}
