/*
 * One-way binding converters for display text and flags. The text, yes/no and inverter converters
 * map any input, null or wrong type included, to a display value without throwing. The currency
 * converter relies on a numeric conversion, which fails on text that isn't a number. Every
 * ConvertBack hands back the value it gets, unchanged.
 */
using System;
using System.Globalization;
using CalraRa.Helpers;
using Xamarin.Forms;

namespace CalraRa.Converters
{
    /// <summary>
    /// A number as the app's currency text (CurrencyFormatter); null shows nothing.
    /// </summary>
    public class CurrencyTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // Parses with InvariantCulture, so the string "12.50" reads as 12.50 whatever the
            // device culture; the formatter then produces the app's currency text.
            return CurrencyFormatter.OutputToCurrency(System.Convert.ToDecimal(value, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// Shows "-" in place of a missing text.
    /// </summary>
    public class NullEmptyTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // Whitespace-only text counts as missing too: "  " shows "-".
            return string.IsNullOrWhiteSpace(text) ? "-" : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class HasTextBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class YesNoTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives Yes; false, null or any non-bool gives No.
            return value is bool b && b ? "Yes" : "No";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class BooleanInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-bool input counts as false, so it returns true.
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
