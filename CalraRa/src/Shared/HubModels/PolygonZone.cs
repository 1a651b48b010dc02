/*
 * Drawing settings for a zone polygon, linked by hubZoneID: stroke and fill colours as hex
 * strings, a stroke width and a pin location.
 */
using CalraRa.Models;

namespace CalraRa.Shared.HubModels
{
    public class PolygonZone
    {
        public PolygonZone()
        {
            hubZoneID = 0;
            strokeColorHex = "";
            fillColorHex = "";
            // Stroke width defaults to 6, the only non-zero default in this model.
            strokeWidth = 6;
            centeredPinLocation = new Location();
        }

        public int hubZoneID { get; set; }
        public string strokeColorHex { get; set; }
        public string fillColorHex { get; set; }
        public int strokeWidth { get; set; }
        public Location centeredPinLocation { get; set; }
    }
}
