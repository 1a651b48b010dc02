/*
 * Ties a Provider and an Area from CalraRa.Models to a CurrencyType; all three start as new
 * instances.
 */
using CalraRa.Models;

namespace CalraRa.Shared.Models.Reservation
{
    public class StoredCreditReservationArea
    {
        public StoredCreditReservationArea()
        {
            provider = new Provider();
            area = new Area();
            currency = new CurrencyType();
        }

        public Provider provider { get; set; }
        public Area area { get; set; }
        public CurrencyType currency { get; set; }
    }
}
