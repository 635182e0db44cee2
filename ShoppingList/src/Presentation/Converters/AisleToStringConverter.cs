/*
 * One-way binding converter, shared through a static Instance, that turns an aisle string into
 * display text. ConvertBack always throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Converters
{
    public class AisleToStringConverter : IValueConverter
    {
        public static AisleToStringConverter Instance { get; } = new AisleToStringConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a string, null included, converts to null.
            if (!(value is string aisle)) return null;

            // Only a leading ASCII digit adds the prefix: "3" becomes "Aisle 3", while "Bakery"
            // and "" pass through unchanged.
            if (aisle.Length > 0 && aisle[0] >= '0' && aisle[0] <= '9')
            {
                return $"Aisle {aisle}";
            }

            return aisle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
