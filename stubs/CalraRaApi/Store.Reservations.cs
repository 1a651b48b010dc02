// Stand-in for the app's backend: the bookings held and paid, and the car park access of toll tags.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalraRaApi
{
    public partial class Store
    {
        public List<Booking> Bookings { get; } = new List<Booking>();
        public List<AccessTagRecord> AccessTags { get; } = new List<AccessTagRecord>();

        public ReservationArea FindArea(int areaID) =>
            Data.reservationProviders.SelectMany(p => p.areas).FirstOrDefault(a => a.areaID == areaID);

        /// <summary>How many of the product paid bookings hold for some part of [from, to).</summary>
        public int Booked(ReservationProduct product, DateTime from, DateTime to) =>
            Bookings.Where(b => b.Paid).SelectMany(b => b.Lines)
                .Where(l => l.Product == product && l.From < to && from < l.To).Sum(l => l.Quantity);

        /// <summary>Why the line can't be booked now, or null when it can.</summary>
        public string Refusal(BookingLine line)
        {
            if (line.Product == null)
                return "This product is not sold at " + (line.Area?.areaName ?? "this area") + ".";
            if (line.From.Date < DateTime.Today)
                return "The start date can't be in the past.";
            if (!string.IsNullOrEmpty(line.PromoCode) && !Data.reservationPromoCodes.ContainsKey(line.PromoCode.ToUpperInvariant()))
                return "The promotion code " + line.PromoCode + " is not valid.";
            if (line.Product.spaces - Booked(line.Product, line.From, line.To) < line.Quantity)
                return "No spaces are left for " + line.Product.productName + " from " + line.From.ToString("ddd d MMM") + ".";
            return null;
        }
    }

    /// <summary>A confirmed selection: held unpaid until one of the payments completes it.</summary>
    public class Booking
    {
        public long ID { get; set; }
        public List<BookingLine> Lines { get; set; } = new List<BookingLine>();
        public decimal Total { get; set; }
        public bool Paid { get; set; }
        public User User { get; set; }
        public string Vrn { get; set; } = "";
        public DateTime DateCreated { get; set; }
        public ReservationArea Area => Lines[0].Area;
    }

    public class BookingLine
    {
        public ReservationArea Area { get; set; }
        public ReservationProduct Product { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public int Quantity { get; set; }
        public string PromoCode { get; set; } = "";
        public List<string> References { get; set; } = new List<string>();
        public decimal Price { get; set; }
    }

    /// <summary>Car park access of one of a user's toll tags.</summary>
    public class AccessTagRecord
    {
        public User User { get; set; }
        public string SerialNumber { get; set; }
        public bool Active { get; set; }
    }
}
