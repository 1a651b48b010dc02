/*
 * Groups the products and the extra services chosen for one reservation.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalraRa.Models
{
    public class ReservationConfirm
    {
        public IEnumerable<ProductSelection> products { get; set; }
        public IEnumerable<AncillaryServiceSelection> ancillaryServices { get; set; }

        /// <summary>
        /// Enumerable.Empty gives empty sequences, so a new instance can be enumerated without null
        /// checks.
        /// </summary>
        public ReservationConfirm()
        {
            products = Enumerable.Empty<ProductSelection>();
            ancillaryServices = Enumerable.Empty<AncillaryServiceSelection>();
        }

        /// <summary>
        /// Stores the given lists themselves, not copies.
        /// </summary>
        public ReservationConfirm(List<ProductSelection> _prodSelection, List<AncillaryServiceSelection> _ancillarySelection)
        {
            products = _prodSelection;
            ancillaryServices = _ancillarySelection;
        }
    }
}
