/*
 * Toll tag status: flags for the white, grey and black lists with reasons, the tag number, and its
 * TollTagDetails, which the constructor creates so it is not null on a new instance.
 */
namespace CalraRa.Models
{
    public class TollTag
    {
        public bool onWhiteList { get; set; }
        public bool onGreyList { get; set; }
        public bool onBlackList { get; set; }
        public string blackListReason { get; set; }
        public string grayListReason { get; set; }
        public string tollTagNumber { get; set; }
        public TollTagDetails tagDetails { get; set; }

        public TollTag()
        {
            onWhiteList = false;
            onGreyList = false;
            onBlackList = false;
            blackListReason = "";
            grayListReason = "";
            tollTagNumber = "";
            tagDetails = new TollTagDetails();
        }
    }
}
