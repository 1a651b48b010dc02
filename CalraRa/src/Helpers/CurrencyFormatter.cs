using System.Globalization;

namespace CalraRa.Helpers
{
    public static class CurrencyFormatter
    {
        /// <summary>
        /// This field is public and mutable, so reassigning it changes every later OutputToCurrency
        /// result.
        /// </summary>
        public static CultureInfo currentCulture = new CultureInfo("en-IE");

        public static string OutputToCurrency(decimal amount)
        {
            // With en-IE, 12.5m formats as €12.50.
            return amount.ToString("c", currentCulture);
        }

        /// <summary>
        /// A numeric string (invariant culture, as the converters read values) is formatted as
        /// the decimal overload does; other text comes back unchanged.
        /// </summary>
        public static string OutputToCurrency(string amount)
        {
            return decimal.TryParse(amount, NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? OutputToCurrency(value) : amount;
        }
    }
}
