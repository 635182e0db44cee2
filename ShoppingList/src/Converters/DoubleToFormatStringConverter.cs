/*
 * Formats a double for display with at most two decimal places and no trailing zeros, so 2.456
 * shows as "2.46" and 3.50 as "3.5"; converting back always yields null.
 */
using System;
using System.Windows.Data;

namespace ShoppingList.Converters 
{
    public class DoubleToFormatStringConverter : IValueConverter 
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
            var ToString = (double)value;

            return string.Format("{0:0.##}", ToString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
            return null;
        }
    }
}
