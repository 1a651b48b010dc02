/*
 * EV declaration request with a user reference, an EV class ID, a serial number and a vrn, empty
 * or zero by default.
 */
namespace CalraRa.Shared.Models.Tolling.TollingRequest
{
	public class TollTagEVDeclarationRequest
	{
		public TollTagEVDeclarationRequest()
		{
			userReference = "";
			evClassID = 0;
			serialNumber = "";
			vrn = "";
		}

		public string userReference { get; set; }
		public int evClassID { get; set; }
		public string serialNumber { get; set; }
		public string vrn { get; set; }
	}
}
