/*
 * Typed note for a zone: a HubZoneType plus info text, both non-null after construction.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubZoneAdditionalInformation
    {
        public HubZoneAdditionalInformation()
        {
            type = new HubZoneType();
            info = "";
        }

        public HubZoneType type { get; set; }
        public string info { get; set; }
    }
}
