/*
 * Names a barcode on a reservation; the empty constructor leaves barcode null and the ID at 0.
 */
namespace CalraRa.Models
{
    public class BarcodeInformationRequest
	{
        public long confirmedReservationID { get; set; }
        public string barcode { get; set; }
        public BarcodeInformationRequest()
        {


        }
    }
}
