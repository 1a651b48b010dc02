/*
 * Pairs a user reference with the tag details to activate; the details start as a blank
 * TollTagDetails.
 */
using CalraRa.Models;

namespace CalraRa.RequestModels
{
    public class ActivateTollTagRequest
	{
        public string userReference { get; set; }
        public TollTagDetails tollTagDetails { get; set; }

        public ActivateTollTagRequest()
        {
            userReference = "";
            tollTagDetails = new TollTagDetails();
        }

    }
}
