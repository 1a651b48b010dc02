using CalraRa.Models;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// One card of the area lists: the area with its name, place and picture.
    /// </summary>
    public class AreaSelection
    {
        public Area area { get; set; }
        public string locationName { get; set; }
        public string countryCityName { get; set; }
        public string areaImageUri { get; set; }
    }
}
