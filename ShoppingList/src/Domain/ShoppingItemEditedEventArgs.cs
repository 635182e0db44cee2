/*
 * Event payload pairing the instance an item had before a change with the instance that replaced
 * it.
 */
using System;

namespace ShoppingList.Domain
{
    public class ShoppingItemEditedEventArgs
        : EventArgs
    {
        public ShoppingItem OldShoppingItem { get; }
        public ShoppingItem NewShoppingItem { get; }

        public ShoppingItemEditedEventArgs(ShoppingItem oldShoppingItem, ShoppingItem newShoppingItem)
        {
            OldShoppingItem = oldShoppingItem;
            NewShoppingItem = newShoppingItem;
        }
    }
}
