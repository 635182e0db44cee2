/*
 * Adds two lazy helpers: one yields a sequence followed by one extra item, the other keeps only
 * the first element for each key a selector returns.
 */
using System;
using System.Collections.Generic;

namespace ShoppingList.Utils
{
	public static class EnumerableExtensions
	{
		public static IEnumerable<T> Concat<T>(this IEnumerable<T> input, T item)
		{
			foreach (var i in input)
			{
				yield return i;
			}
			yield return item;
		}

		public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> input, Func<T, TKey> selector)
		{
			var seen = new HashSet<TKey>();
			foreach (var item in input)
			{
				// HashSet.Add returns false for a key already seen, so later duplicates are
				// skipped and the first keeps its place.
				if (seen.Add(selector(item)))
				{
					yield return item;
				}
			}
		}
	}
}
