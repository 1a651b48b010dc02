/*
 * Wraps a list of Area objects.
 */
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class AreaProductList
    {
        public List<Area> areas { get; set; }

        public AreaProductList()
        {
            areas = new List<Area>();
        }

        /// <summary>
        /// Keeps the caller's list itself rather than copying it, so edits made through either
        /// reference show in both.
        /// </summary>
        public AreaProductList(List<Area> _areas)
        {
            areas = _areas;
        }
    }
}
