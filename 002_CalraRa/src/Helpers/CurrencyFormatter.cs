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

        public static string OutputToCurrency(string amount)
        {
            return amount.ToString(currentCulture);
        }
    }
}
