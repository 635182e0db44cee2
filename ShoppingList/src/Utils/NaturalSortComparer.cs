/*
 * Orders strings by their leading decimal number when both have one and the numbers differ, and
 * otherwise hands them to a fallback comparer. With a null fallback it uses the default string
 * comparer. For example, "9 eggs" comes before "10 eggs", while "2 apples" against "2 pears" goes
 * to the fallback.
 */
using System;
using System.Collections.Generic;

namespace ShoppingList.Utils
{
    public class NaturalSortComparer : IComparer<string>
    {
        private readonly IComparer<string> fallbackComparer;

        public NaturalSortComparer(IComparer<string> fallbackComparer)
        {
            this.fallbackComparer = fallbackComparer ?? Comparer<string>.Default;
        }

        public static NaturalSortComparer CurrentCultureIgnoreCase { get; } = new NaturalSortComparer(StringComparer.CurrentCultureIgnoreCase);

        public int Compare(string x, string y)
        {
            var nx = ParseNumberFromStart(x);
            if (nx != null)
            {
                var ny = ParseNumberFromStart(y);
                // When only x starts with a digit, or both numbers are equal, as with "007" and
                // "7", the fallback decides.
                if (ny != null && nx != ny)
                {
                    return nx.Value.CompareTo(ny.Value);
                }
            }
            return fallbackComparer.Compare(x, y);
        }

        static int? ParseNumberFromStart(string s)
        {
            if (s == null || s.Length == 0)
            {
                return null;
            }

            if (s[0] < '0' || s[0] > '9')
            {
                return null;
            }

            var result = 0;
            // Reads digits until the first character that isn't one. For example, "12b" gives 1,
            // then 12, then stops at 'b'.
            for (var i = 0; i < s.Length; ++i)
            {
                if (s[i] < '0' || s[i] > '9')
                {
                    break;
                }

                result = result * 10 + (s[i] - '0');
            }

            return result;
        }
    }
}
