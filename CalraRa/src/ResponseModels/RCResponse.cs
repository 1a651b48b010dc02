/*
 * A result code with its message and a success flag.
 */
namespace CalraRa.ResponseModels
{
    public class RCResponse
	{
        public int rc { get; set; }
        public string response { get; set; }
        public bool success { get; set; }

        public RCResponse()
        {
            rc = -1;
            response = "";
            success = false;
        }

        /// <summary>
        /// success is worked out, not passed in: rc 0 gives true, and any other code, such as 5 or
        /// -1, gives false.
        /// </summary>
        public RCResponse(int _rc, string _response)
        {
            this.rc = _rc;
            this.response = _response;

            this.success = rc == 0;
        }
    }
}
