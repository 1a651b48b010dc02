/*
 * Three independent account flags, all false by default; nothing here stops any combination,
 * including all or none.
 */
namespace CalraRa.Models
{
    public class AccountType
    {
        public bool parkingUser { get; set; }
        public bool tollingUser { get; set; }
        public bool reservationUser { get; set; }

        public AccountType()
        {
            parkingUser = false;
            tollingUser = false;
            reservationUser = false;
        }
    }
}
