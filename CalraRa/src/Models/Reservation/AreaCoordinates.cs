/*
 * Joins an Area with its Coordinates.
 */
namespace CalraRa.Models.Reservation
{
    public class AreaCoordinates
    {
        public Area area { get; set; }
        public Coordinates coordinates { get; set; }

        public AreaCoordinates()
        {
            area = new Area();
            coordinates = new Coordinates();
        }

        /// <summary>
        /// Stores the given references as they are, with no copying and no null check, so null
        /// arguments leave null fields.
        /// </summary>
        public AreaCoordinates(Area _area, Coordinates _coordinates)
        {
            area = _area;
            coordinates = _coordinates;
        }
    }
}
