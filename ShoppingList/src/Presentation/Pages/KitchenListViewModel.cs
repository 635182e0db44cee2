/*
 * Drives the kitchen-side list, where the user picks which shopping items to buy. It builds on
 * ItemListViewModelBase by overriding CanShowItem, GetGroup, IsItemSelected and GetQuantity, which
 * decide which items appear, the category they group under, their selected state and their
 * quantity label. The search text and the favourites filter both feed CanShowItem: a filter change
 * calls ReloadItems, and a search change is passed to SetSearchText in the base. Commands bound
 * from the page send edits, creation and confirmations to the navigation controller, while
 * choosing, unchoosing and deleting go to the ShoppingItemManager.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ShoppingList.Domain;
using ShoppingList.Presentation.Framework;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Pages
{
    public class KitchenListViewModel : ItemListViewModelBase
    {
        private readonly INavigationController navigationController;

        /// <summary>
        /// Starts as true, so a fresh page shows only chosen items and favourites until the filter
        /// is toggled off.
        /// </summary>
        private bool _filterToFavourites = true;
        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // SetSearchText runs only when SetAndNotify reports a change, so setting the same
                // text again does nothing.
                if (SetAndNotify(ref _searchText, value, nameof(SearchText)))
                {
                    SetSearchText(value);
                }
            }
        }

        public bool FilterToFavourites
        {
            get { return _filterToFavourites; }
            set
            {
                if (SetAndNotify(ref _filterToFavourites, value, nameof(FilterToFavourites)))
                {
                    // The filter is part of CanShowItem, so flipping it needs a full reload for
                    // items to be re-evaluated.
                    ReloadItems();
                }
            }
        }

        public ICommand CreateItemCommand { get; }
        public ICommand CreateOneOffItemCommand { get; }
        public ICommand ToggleFilterToFavouritesCommand { get; }
        public ICommand AddQuantityCommand { get; }
        public ICommand EditItemCommand { get; }
        public ICommand DeleteItemCommand { get; }
        public ICommand ItemTappedCommand { get; }
        public ConnectivityStateViewModel ConnectivityStateViewModel { get; }

        public KitchenListViewModel(INavigationController navigationController,
            ShoppingItemManager shoppingItemManager,
            ConnectivityStateViewModel connectivityStateViewModel)
            : base(shoppingItemManager)
        {
            this.navigationController = navigationController;
            ConnectivityStateViewModel = connectivityStateViewModel;

            CreateItemCommand = new Command(CreateItem);
            CreateOneOffItemCommand = new Command(CreateOneOffItem);
            ToggleFilterToFavouritesCommand = new Command(ToggleFilterToFavourites);
            AddQuantityCommand = new Command(AddQuantity);
            EditItemCommand = new Command(EditItem);
            DeleteItemCommand = new Command(DeleteItem);
            ItemTappedCommand = new Command(ItemTapped);
        }

        protected override bool CanShowItem(ShoppingItem item)
        {
            if (base.CanShowItem(item))
            {
                // Purchased one-off items stay hidden whatever the search or filter state.
                if (item.IsOneOffItem && item.IsPurchased)
                    return false;
                // base.CanShowItem must pass first. For example, an unchosen, non-favourite item
                // is hidden while the filter is on and the search is blank, but any non-blank
                // search or turning the filter off lets it through.
                return item.IsChosen
                       || !string.IsNullOrWhiteSpace(SearchText)
                       || !FilterToFavourites
                       || item.IsFavourite;
            }

            return false;
        }

        protected override string GetGroup(ShoppingItem item)
        {
            return item.Category;
        }

        protected override bool IsItemSelected(ShoppingItem item)
        {
            return item.IsChosen;
        }

        protected override string GetQuantity(ShoppingItem item)
        {
            return item.Quantity;
        }

        private void CreateItem(object obj)
        {
            // The current search text is passed as a starting point and is null until the user has
            // typed.
            navigationController.CreateShoppingItem(SearchText);
        }

        private void CreateOneOffItem(object obj)
        {
            navigationController.CreateOneOffShoppingItem(SearchText);
        }

        private void ToggleFilterToFavourites(object obj)
        {
            FilterToFavourites = !FilterToFavourites;
        }

        private void EditItem(object obj)
        {
            // The command parameter must be a ListItemViewModel, or the cast throws.
            var itemVm = (ListItemViewModel)obj;
            navigationController.EditShoppingItem(itemVm.ShoppingItem);
        }

        private async void DeleteItem(object obj)
        {
            var vm = (ListItemViewModel)obj;
            // Nothing is deleted unless the user confirms. Cancelling returns before the manager
            // is called.
            if (!await navigationController.DisplayAlert($"Delete {vm.Name}?",
                $"Do you want to permanently delete {vm.Name}?",
                "Delete", "Cancel"))
                return;

            shoppingItemManager.DeleteShoppingItem(vm.ShoppingItem);
        }

        private void ItemTapped(object obj)
        {
            // The tap command receives the list's event args rather than the item, so the item
            // view model is taken from args.Item.
            var args = (ItemTappedEventArgs)obj;
            var itemVm = (ListItemViewModel)args.Item;
            AddItem(itemVm, false);
        }

        private void AddQuantity(object obj)
        {
            var itemVm = (ListItemViewModel)obj;
            AddItem(itemVm, true);
        }

        /// <summary>
        /// A tap on an unselected item chooses it, asking for a quantity first only if the item has
        /// PromptForQuantity. A tap on a selected item unchooses it without asking. AddQuantity
        /// always asks and always calls ChooseItem, even for an item that is already chosen.
        /// </summary>
        private async void AddItem(ListItemViewModel itemVm, bool forcePromptForQuantity)
        {
            string quantity = string.Empty;
            if (forcePromptForQuantity || (!itemVm.IsSelected && itemVm.ShoppingItem.PromptForQuantity))
            {
                quantity = await navigationController.PromptForQuantity();
                // A null quantity aborts without touching the item. An empty string is not treated
                // as a cancel and still goes on to ChooseItem.
                if (quantity == null)
                    return;
            }

            if (forcePromptForQuantity || !itemVm.IsSelected)
                shoppingItemManager.ChooseItem(itemVm.ShoppingItem, quantity);
            else
                shoppingItemManager.UnchooseItem(itemVm.ShoppingItem);
        }
    }
}
