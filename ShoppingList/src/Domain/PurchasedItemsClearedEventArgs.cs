/*
 * Carries the result of one clearing pass over purchased items: each kept item before and after
 * its purchase record was reset, and the items that were removed outright.
 */
using System;
using System.Collections.Generic;

namespace ShoppingList.Domain
{
    public class PurchasedItemsClearedEventArgs
        : EventArgs
    {
        public IReadOnlyList<(ShoppingItem OldItem, ShoppingItem NewItem)> EditedItems { get; }
        public IReadOnlyList<ShoppingItem> DeletedItems { get; }
        public PurchasedItemsClearedEventArgs(IReadOnlyList<(ShoppingItem OldItem, ShoppingItem NewItem)> editedItems, IReadOnlyList<ShoppingItem> deletedItems)
        {
            EditedItems = editedItems;
            DeletedItems = deletedItems;
        }
    }
}
