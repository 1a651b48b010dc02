/*
 * Pairs an AreaCoordinates with a merchant ID; the parameterless form builds an empty
 * AreaCoordinates and ID 0.
 */
namespace CalraRa.Models.Reservation
{
    public class AreaCoordinatesMerchant
    {
        public AreaCoordinates areaCoordinates { get; set; }
        public int merchantID { get; set; }

        public AreaCoordinatesMerchant()
        {
            areaCoordinates = new AreaCoordinates();
            merchantID = 0;
        }

        /// <summary>
        /// Keeps the passed AreaCoordinates reference itself, so later changes to it are visible
        /// here.
        /// </summary>
        public AreaCoordinatesMerchant(AreaCoordinates coord, int merID)
        {
            areaCoordinates = coord;
            merchantID = merID;
        }
    }
}
