/*
 * Holds an access code string and a Graphic; both are initialised, so neither is null on a new
 * instance.
 */
namespace CalraRa.Models.Reservation
{
    public class AccessDetails
    {
        public string accessCode { get; set; }
        public Graphic accessGraphic { get; set; }

        public AccessDetails()
        {
            accessCode = "";
            accessGraphic = new Graphic();
        }
    }
}
