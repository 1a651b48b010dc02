// Stand-in for the app's backend: the operator's tolling data (vehicle classes, tag plans, tag holders, EV classes, tag terms).
using System.Collections.Generic;

namespace CalraRaApi
{
    public partial class Data
    {
        public List<TollVehicleClass> tollVehicleClasses { get; set; } = new List<TollVehicleClass>();
        /// <summary>The tag plans (account types), each with the price of one tag.</summary>
        public List<TollAccountType> tollAccountTypes { get; set; } = new List<TollAccountType>();
        /// <summary>The tag holders and other items on sale, with their prices.</summary>
        public List<TollOrderItem> tollOrderItems { get; set; } = new List<TollOrderItem>();
        public List<TollEVClass> tollEVClasses { get; set; } = new List<TollEVClass>();
        public string tollTagTerms { get; set; } = "";
        /// <summary>The serial number given to the first tag ordered (11 digits); the next ones count up.</summary>
        public long tollTagFirstSerial { get; set; } = 50000000001;
        /// <summary>An active tag is on the grey list while its account's balance is under this.</summary>
        public decimal tollGreyListBelow { get; set; }
    }

    public class TollVehicleClass
    {
        public int vehicleClassID { get; set; }
        public string vehicleDescription { get; set; } = "";
    }

    public class TollAccountType
    {
        public int accountTypeID { get; set; }
        public string accountType { get; set; } = "";
        public string accountTypeURL { get; set; } = "";
        public decimal tagPrice { get; set; }
    }

    public class TollOrderItem
    {
        public int orderItemID { get; set; }
        public string orderItem { get; set; } = "";
        public decimal orderItemPrice { get; set; }
        public string orderItemDescription { get; set; } = "";
    }

    public class TollEVClass
    {
        public int evClassID { get; set; }
        public string evClass { get; set; } = "";
    }
}
