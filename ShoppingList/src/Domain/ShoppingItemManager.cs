/*
 * Keeps the in-memory shopping items keyed by Id and routes every change to them. Load must run
 * first, because every other method reads the dictionary it builds. Each mutating method stores
 * the new instance, raises the matching event, and then writes the whole collection back through
 * the repository. When Equals shows that nothing changed, neither the event nor the save happens.
 */
using ShoppingList.Contracts;
using ShoppingList.Services.Serialization;
using ShoppingList.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShoppingList.Domain
{
    public class ShoppingItemManager
    {
        private readonly PersistedDataRepository repository;
        /// <summary>
        /// Null until Load runs; each value is stored under its own Id.
        /// </summary>
        private Dictionary<Guid, ShoppingItem> items;

        public event EventHandler<ShoppingItemChangedEventArgs> ShoppingItemAdded;
        public event EventHandler<ShoppingItemEditedEventArgs> ShoppingItemEdited;
        public event EventHandler<ShoppingItemChangedEventArgs> ShoppingItemDeleted;
        public event EventHandler<PurchasedItemsClearedEventArgs> PurchasedItemsCleared;

        public ShoppingItemManager(PersistedDataRepository repository)
        {
            this.repository = repository;
        }

        public void Load()
        {
            var serializedItems = repository.LoadShoppingItems();
            // ToDictionary throws if two loaded items share an Id.
            items = serializedItems.Items.ToDictionary(x => x.Id, x => x.ToShoppingItem());
        }

        private void Save()
        {
            // Serializes every item on each save, not just the one that changed.
            var serializedItems = new SerializedShoppingItems
            {
                Items = items.Values.Select(x => x.ToShoppingItemMessageWithoutDefaults()).ToList()
            };
            repository.Save(serializedItems);
        }

        /// <summary>
        /// Returns a copied list, so later changes inside the manager do not alter it.
        /// </summary>
        public IReadOnlyList<ShoppingItem> GetItems()
            => items.Values.ToList();

        public void ClearPurchasedItemsIfAppropriate()
        {
            ClearPurchasedItemsImpl(onlyIfOld: true);
        }

        public void ClearPurchasedItems()
        {
            ClearPurchasedItemsImpl(onlyIfOld: false);
        }

        private void ClearPurchasedItemsImpl(bool onlyIfOld)
        {
            var clearingDate = DateTime.Today;

            // With onlyIfOld set, items bought today are skipped, so the automatic pass leaves
            // today's purchases in place. The list is built first because the loop below modifies
            // the dictionary.
            var purchasedItemsToClear = items.Values.Where(x =>
                    x.IsPurchased && (!onlyIfOld || x.PurchasedOn != clearingDate))
                .ToList();

            var editedItems = new List<(ShoppingItem OldItem, ShoppingItem NewItem)>();

            var deletedItems = new List<ShoppingItem>();

            foreach (var item in purchasedItemsToClear)
            {
                // One-off items are deleted; regular items stay and have only their purchase
                // record reset.
                if (item.IsOneOffItem)
                {
                    items.Remove(item.Id);
                    deletedItems.Add(item);
                }
                else
                {
                    var editedItem = item.ClearPurchased();
                    items[editedItem.Id] = editedItem;
                    editedItems.Add((item, editedItem));
                }
            }

            // One event covers the whole batch and is raised before saving. Nothing is raised or
            // saved when no item qualified.
            if (purchasedItemsToClear.Count > 0)
            {
                PurchasedItemsCleared?.Invoke(this, new PurchasedItemsClearedEventArgs(editedItems, deletedItems));
                Save();
            }
        }

        /// <summary>
        /// Adds the item when its Id is unknown and replaces it when Equals reports a difference.
        /// At most one of Added or Edited fires, followed by a save.
        /// </summary>
        public void SaveShoppingItem(ShoppingItem shoppingItem)
        {
            bool isNewItem = false;
            bool hasChanged = false;
            if (!items.TryGetValue(shoppingItem.Id, out var oldItem))
            {
                isNewItem = true;
            }
            else if (!shoppingItem.Equals(oldItem))
            {
                hasChanged = true;
            }

            if (isNewItem || hasChanged)
            {
                items[shoppingItem.Id] = shoppingItem;
            }

            if (isNewItem)
            {
                ShoppingItemAdded?.Invoke(this, new ShoppingItemChangedEventArgs(shoppingItem));
            }
            else if (hasChanged)
            {
                ShoppingItemEdited?.Invoke(this, new ShoppingItemEditedEventArgs(oldItem, shoppingItem));
            }

            if (isNewItem || hasChanged)
                Save();
        }

        /// <summary>
        /// Builds the new state from the passed instance, not the stored one, and writes it under
        /// its Id even if that Id was absent, still raising Edited. UnchooseItem, PurchaseItem and
        /// UnpurchaseItem follow the same steps.
        /// </summary>
        public void ChooseItem(ShoppingItem item, string quantity)
        {
            var newItem = item.Choose(quantity);
            if (!newItem.Equals(item))
            {
                items[item.Id] = newItem;
                ShoppingItemEdited?.Invoke(this, new ShoppingItemEditedEventArgs(item, newItem));
                Save();
            }
        }

        public void UnchooseItem(ShoppingItem item)
        {
            var newItem = item.Unchoose();
            if (!newItem.Equals(item))
            {
                items[item.Id] = newItem;
                ShoppingItemEdited?.Invoke(this, new ShoppingItemEditedEventArgs(item, newItem));
                Save();
            }
        }

        public void DeleteShoppingItem(ShoppingItem shoppingItem)
        {
            // An unknown Id is ignored. The event carries the caller's instance.
            if (!items.ContainsKey(shoppingItem.Id))
                return;
            items.Remove(shoppingItem.Id);
            ShoppingItemDeleted?.Invoke(this, new ShoppingItemChangedEventArgs(shoppingItem));
            Save();
        }

        public void PurchaseItem(ShoppingItem item)
        {
            var newItem = item.Purchase();
            if (!newItem.Equals(item))
            {
                items[item.Id] = newItem;
                ShoppingItemEdited?.Invoke(this, new ShoppingItemEditedEventArgs(item, newItem));
                Save();
            }
        }

        public void UnpurchaseItem(ShoppingItem item)
        {
            var newItem = item.Unpurchase();
            if (!newItem.Equals(item))
            {
                items[item.Id] = newItem;
                ShoppingItemEdited?.Invoke(this, new ShoppingItemEditedEventArgs(item, newItem));
                Save();
            }
        }
    }
}
