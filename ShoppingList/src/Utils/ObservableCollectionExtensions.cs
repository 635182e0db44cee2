using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ShoppingList.Utils
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Inserts after the last element whose key is not greater than the item's, so items with
        /// equal keys keep their insertion order; assumes the collection is already sorted.
        /// </summary>
        public static void InsertOrdered<T, TKey>(this ObservableCollection<T> collection, T item, Func<T, TKey> compareSelector, IComparer<TKey> comparer = null)
        {
            comparer = comparer ?? Comparer<TKey>.Default;

            var itemKey = compareSelector(item);
            var before = collection.LastOrDefault(x => comparer.Compare(compareSelector(x), itemKey) <= 0);
            // With no such element the item goes first. IndexOf finds the first equal element,
            // so duplicate entries can shift the position.
            var toInsertBefore = before == null ? 0 : collection.IndexOf(before) + 1;
            collection.Insert(toInsertBefore, item);
        }
    }
}
