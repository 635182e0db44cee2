using System;
using System.Text.RegularExpressions;


namespace ShoppingList.Helpers
{
    public static class StringHelpers
    {
        /// <summary>
        /// Whether value contains only letters and separators
        /// </summary>
        public static bool NoNumberString(String value)
        {
            // The value must start with a letter, and one apostrophe, comma, period, hyphen or
            // space may sit between letters; "O'Neil" matches, while an empty string or "A1" does
            // not.
            String pattern = "^[a-zA-Z]([\'\\,\\.\\- ][a-zA-Z ]|[a-zA-Z])*$";
            var regExp = new Regex(pattern);
            return regExp.IsMatch(value);
        }
        /// <summary>
        /// Whether value number is numeric and a decimal
        /// </summary>
        public static bool OnlyNumbersWithOneDecimal(double value)
        {
            // The double is matched as culture-formatted text, so 2.5 matches only where it prints
            // as "2.5"; negative values never match.
            String pattern = @"^([0-9]*|\d*\.\d{1}?\d*)$";
            var regExp = new Regex(pattern);
            return regExp.IsMatch(value.ToString());
        }
        /// <summary>
        /// Whether value number is numeric and without decimals
        /// </summary>
        public static bool OnlyNumbersWithOutDecimals(double value)
        {
            // Only whole non-negative values match: 3.0 prints "3" and matches, while 3.5 and -3
            // do not.
            String pattern = @"^\d+$";
            var regExp = new Regex(pattern);
            return regExp.IsMatch(value.ToString());
        }
    }
}
