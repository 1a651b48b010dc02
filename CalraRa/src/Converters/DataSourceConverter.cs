/*
 * Turns a bound list into a bool that is true only when it has at least one item, for things like
 * visibility bindings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace CalraRa.Converters
{
    public class DataSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source counts as empty; any other value must implement IList or the cast
            // throws.
            if (value == null)
                return false;

            return ((IList)value).Count > 0;
        }

        /// <summary>
        /// Hands the value back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
