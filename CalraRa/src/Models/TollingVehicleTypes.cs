/*
 * A vehicle class ID with its description, defaulting to zero and empty.
 */
namespace CalraRa.Models
{
    public class TollingVehicleTypes
    {
        public int vehicleClassID { get; set; }
        public string vehicleDescription { get; set; }

        public TollingVehicleTypes()
        {
            vehicleClassID = 0;
            vehicleDescription = "";

        }
    }
}
