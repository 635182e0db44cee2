/*
 * Event payload naming the single shopping item that was added or deleted.
 */
using System;

namespace ShoppingList.Domain
{
    public class ShoppingItemChangedEventArgs
        : EventArgs
    {
        public ShoppingItem ShoppingItem { get; }

        public ShoppingItemChangedEventArgs(ShoppingItem shoppingItem)
        {
            ShoppingItem = shoppingItem;
        }
    }
}
