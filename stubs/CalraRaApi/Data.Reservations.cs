// Stand-in for the app's backend: the pre-booking operator's data (providers, areas, products, services, currencies).
using System.Collections.Generic;

namespace CalraRaApi
{
    public partial class Data
    {
        public List<ReservationProvider> reservationProviders { get; set; } = new List<ReservationProvider>();
        public List<CurrencyType> reservationCurrencies { get; set; } = new List<CurrencyType>();
        /// <summary>Promotion code -> percent off the product prices.</summary>
        public Dictionary<string, decimal> reservationPromoCodes { get; set; } = new Dictionary<string, decimal>();
    }

    public class ReservationProvider
    {
        public int providerID { get; set; }
        public string providerName { get; set; } = "";
        public List<ReservationArea> areas { get; set; } = new List<ReservationArea>();
    }

    /// <summary>An area with what AreaDetails shows, its position, products and ancillary services.</summary>
    public class ReservationArea
    {
        public int areaID { get; set; }
        public string areaName { get; set; } = "";
        public string latitude { get; set; } = "";
        public string longitude { get; set; } = "";
        /// <summary>Whether account credit can pay for bookings here.</summary>
        public bool storedCredit { get; set; }
        public int currencyID { get; set; }
        public bool requiresContactDetails { get; set; }
        public bool requiresVRN { get; set; }
        public bool requiresMobile { get; set; }
        public bool allowsUserAccountLogin { get; set; }
        public string termsAndConditions { get; set; } = "";
        public string directions { get; set; } = "";
        public string mapURI { get; set; } = "";
        public string faqURI { get; set; } = "";
        public Dictionary<string, string> layout { get; set; } = new Dictionary<string, string>();
        public List<ReservationProduct> products { get; set; } = new List<ReservationProduct>();
        public List<AncillaryService> ancillaryServices { get; set; } = new List<AncillaryService>();
    }

    /// <summary>A product: spaces is how many can be booked for the same period; a booking lasts hours.</summary>
    public class ReservationProduct
    {
        public int productID { get; set; }
        public string productName { get; set; } = "";
        public decimal price { get; set; }
        public int hours { get; set; }
        public int spaces { get; set; }
    }

    public class AncillaryService
    {
        public int serviceID { get; set; }
        public string serviceName { get; set; } = "";
        public decimal servicePrice { get; set; }
        public string serviceDescription { get; set; } = "";
        public int serviceTypeID { get; set; }
        public bool mustAcceptTermsAndConditions { get; set; }
        public string serviceTermsAndConditions { get; set; } = "";
    }

    public class CurrencyType
    {
        public int typeID { get; set; }
        public string type { get; set; } = "";
    }
}
