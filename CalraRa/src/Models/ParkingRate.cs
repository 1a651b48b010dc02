/*
 * A single decimal rate, starting at zero.
 */
namespace CalraRa.Models
{
    public class ParkingRate
	{
        public decimal rate { get; set; }
        public ParkingRate()
        {
            rate = 0;
        }
    }
}
