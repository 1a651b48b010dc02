/*
 * A barcode value, its symbology and a display URL, all strings that start empty.
 */
namespace CalraRa.Models
{
    public class BarcodeDetails
    {
        public string barcode { get; set; }
        public string symbology { get; set; }
        public string displayURL { get; set; }

        public BarcodeDetails()
        {
            barcode = "";
            symbology = "";
            displayURL = "";
        }
    }
}
