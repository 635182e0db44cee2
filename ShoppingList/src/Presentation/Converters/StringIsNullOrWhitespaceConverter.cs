/*
 * One-way converter that returns a boxed bool. It is true for null, for values that are not
 * strings, and for empty or whitespace-only text. ConvertBack always throws.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace ShoppingList.Presentation.Converters
{
    public class StringIsNullOrWhitespaceConverter : IValueConverter
    {
        public static StringIsNullOrWhitespaceConverter Instance { get; } = new StringIsNullOrWhitespaceConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // `as` turns values that are not strings into null, so an int value, for example, also
            // converts to true.
            string s = value as string;
            return s == null || string.IsNullOrWhiteSpace(s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
