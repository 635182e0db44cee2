/*
 * Drives the shopping list screen. Items are filtered to those chosen or purchased, grouped by
 * aisle and shown as selected when purchased. A tap toggles the purchase through the
 * ShoppingItemManager; for a newly purchased item that has no aisle and is not one-off, it also
 * prompts for an aisle and saves it. Whenever the base reports ItemsChanged, the clear command's
 * availability and the progress text are refreshed.
 */
using ShoppingList.Domain;
using Acr.UserDialogs;
using Xamarin.Forms;
using System.Linq;
using System;

namespace ShoppingList.Presentation.Pages
{
    public class ShoppingViewModel : ItemListViewModelBase
    {
        private readonly INavigationController navigationController;
        private string _purchaseStats;

        public Command ClearItemsCommand { get; }
        public Command ItemTappedCommand { get; }
        public Command EditItemCommand { get; }
		public Command RemoveItemCommand { get; }

        public string PurchaseStats
        {
            get { return _purchaseStats; }
            private set { SetAndNotify(ref _purchaseStats, value); }
        }

        public ConnectivityStateViewModel ConnectivityStateViewModel { get; }

		public ShoppingViewModel(
            INavigationController navigationController,
            ShoppingItemManager shoppingItemManager,
            ConnectivityStateViewModel connectivityStateViewModel)
            : base(shoppingItemManager)
        {
            this.navigationController = navigationController;
            this.ConnectivityStateViewModel = connectivityStateViewModel;

            // CanExecute asks the manager rather than the displayed Items, so it counts purchased
            // items even when the base filter hides them.
            ClearItemsCommand = new Command(ClearItems, _ => shoppingItemManager.GetItems().Any(x => x.IsPurchased));
            ItemTappedCommand = new Command(ItemTapped);
            EditItemCommand = new Command(EditItem);
            RemoveItemCommand = new Command(RemoveItem);

            // Sets the initial command state and text; later refreshes come through ItemsChanged.
            ClearItemsCommand.ChangeCanExecute();
            UpdatePurchaseStats();
        }

        /// <summary>
        /// The base filter still applies, and an item must also be chosen or purchased.
        /// </summary>
        protected override bool CanShowItem(ShoppingItem item) => base.CanShowItem(item) && (item.IsChosen || item.IsPurchased);

        protected override string GetGroup(ShoppingItem item) => item.Aisle;

        protected override bool IsItemSelected(ShoppingItem item) => item.IsPurchased;

        /// <summary>
        /// Purchased items show the amount actually bought instead of the amount wanted.
        /// </summary>
        protected override string GetQuantity(ShoppingItem item) => item.IsPurchased ? item.PurchasedQuantity : item.Quantity;

        /// <summary>
        /// A category counts as selected only when every row is purchased; an empty category also
        /// counts as selected, because All is true for no elements.
        /// </summary>
        protected override bool IsListCategorySelected(ListCategoryViewModel list) => list.All(x => x.IsSelected);

        protected override void ItemsChanged()
        {
            ClearItemsCommand.ChangeCanExecute();
            UpdatePurchaseStats();
        }

        private async void ClearItems(object obj)
        {
            if (await navigationController.DisplayAlert("Clear purchased items?", "Do you want to clear all purchased items?", "Clear", "Cancel"))
            {
                shoppingItemManager.ClearPurchasedItems();
            }
        }

        private async void ItemTapped(object obj)
        {
            // The parameter must be the list's ItemTappedEventArgs whose Item is a
            // ListItemViewModel; anything else throws InvalidCastException.
            ListItemViewModel vm = (ListItemViewModel)((ItemTappedEventArgs)obj).Item;

            // IsSelected reflects IsPurchased, so a tap on a purchased row undoes the purchase.
            if (vm.IsSelected)
            {
                shoppingItemManager.UnpurchaseItem(vm.ShoppingItem);
            }
            else
            {
                shoppingItemManager.PurchaseItem(vm.ShoppingItem);

                // The prompt comes after the purchase is recorded, so a blank answer keeps the
                // purchase and leaves the aisle empty.
                if (string.IsNullOrWhiteSpace(vm.ShoppingItem.Aisle) && !vm.ShoppingItem.IsOneOffItem)
                {
                    string aisle = await navigationController.PromptForAisle(vm.ShoppingItem);
                    if (!string.IsNullOrWhiteSpace(aisle))
                    {
                        // The item returned by SetAisle is saved and then pushed into the row's
                        // view model, so the row shows the new aisle.
                        var newItem = vm.ShoppingItem.SetAisle(aisle);
                        shoppingItemManager.SaveShoppingItem(newItem);
                        vm.Update(newItem);
                    }
                }
            }
        }

        private void EditItem(object obj)
        {
            navigationController.EditShoppingItem(((ListItemViewModel)obj).ShoppingItem);
        }
		
        private void RemoveItem(object obj)
        {
			var vm = (ListItemViewModel)obj;
            // Both flags are cleared, so the item no longer passes CanShowItem and leaves the
            // list.
            shoppingItemManager.UnpurchaseItem(vm.ShoppingItem);
			shoppingItemManager.UnchooseItem(vm.ShoppingItem);
        }

        private void UpdatePurchaseStats()
        {
            // Counts rows across all groups; a row is remaining while it is not selected, that is,
            // not purchased.
            int allItems = Items.SelectMany(x => x).Count();
            int remainingItems = Items.SelectMany(x => x).Count(x => !x.IsSelected);

            // The order of the checks matters: an empty list is handled first, so the percentage
            // below never divides by zero.
            if (allItems == 0)
            {
                PurchaseStats = "Add items from the Kitchen";
            }
            else if (remainingItems == 0)
            {
                PurchaseStats = "All done!";
            }
            else if (remainingItems == allItems)
            {
                PurchaseStats = $"Let's get started ({remainingItems} to get)";
            }
            else if (remainingItems > 5)
            {
                // Example: 8 items with 7 remaining gives 1 × 100 / 8 = 12.5, which Math.Round
                // rounds to even, giving "12% complete"; at 5 or fewer remaining the text becomes
                // "N to go".
                PurchaseStats = $"{Math.Round((allItems - remainingItems) * 100.0 / allItems)}% complete";
            }
            else
            {
                PurchaseStats = $"{remainingItems} to go";
            }
        }
    }
}
