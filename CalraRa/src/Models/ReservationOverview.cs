/*
 * Summary of one confirmed reservation: the area, product, time range, price, quantity, creation
 * date and ID, plus names for display.
 */
using System;

namespace CalraRa.Models
{
    public class ReservationOverview
	{
        public int areaID { get; set; }
        public int productID { get; set; }
        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public decimal price { get; set; }
        public int quantity { get; set; }
        public DateTime dateCreated { get; set; }
        public long confirmedReservationID { get; set; }

        public string productName { get; set; }
        public string areaName { get; set; }

        /// <summary>
        /// All three dates start at 1900-01-01; productName and areaName are not set here and so
        /// start null, unlike most string fields in these models.
        /// </summary>
        public ReservationOverview()
        {
            areaID = 0;
            productID = 0;
            from = DateTime.Parse("1900-01-01");
            to = DateTime.Parse("1900-01-01");
            dateCreated = DateTime.Parse("1900-01-01");
            price = 0.0m;
            quantity = 0;
            confirmedReservationID = 0;
        }
    }
}
