/*
 * Pairs a user reference with toll tag details, which start as a blank TollTagDetails.
 */
using CalraRa.Models;

namespace CalraRa.RequestModels
{
    public class UpdateTollTagRequest
    {
        public string userReference { get; set; }
        public TollTagDetails tollTagDetails { get; set; }

        public UpdateTollTagRequest()
        {
            userReference = "";
            tollTagDetails = new TollTagDetails();
        }
    }
}
