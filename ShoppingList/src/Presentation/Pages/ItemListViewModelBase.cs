/*
 * Maintains an observable list of shopping items, grouped into categories and filtered by search
 * text. Subclasses decide each item's group, quantity text and selection. The constructor fills
 * the list and subscribes to the item manager's add, edit, delete and clear events. Those handlers
 * then patch the list in place, one item at a time, rather than rebuilding it. Dispose removes the
 * subscriptions. Changing the search text either prunes the current list or rebuilds it from the
 * manager.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ShoppingList.Domain;
using ShoppingList.Presentation.Framework;
using ShoppingList.Utils;

namespace ShoppingList.Presentation.Pages
{
	public abstract class ItemListViewModelBase : ViewModel, IDisposable
	{
		#region Fields
		protected readonly ShoppingItemManager shoppingItemManager;
		private string currentSearchText = string.Empty;
		#endregion

		#region Properties
		public ObservableCollection<ListCategoryViewModel> Items { get; } = new ObservableCollection<ListCategoryViewModel>();
		#endregion

		#region Construct / Destruct
		public ItemListViewModelBase(ShoppingItemManager shoppingItemManager)
		{
			this.shoppingItemManager = shoppingItemManager;

			this.shoppingItemManager.ShoppingItemAdded += ShoppingItemAdded;
			this.shoppingItemManager.ShoppingItemEdited += ShoppingItemEdited;
			this.shoppingItemManager.ShoppingItemDeleted += ShoppingItemDeleted;
			this.shoppingItemManager.PurchasedItemsCleared += PurchasedItemsCleared;

			// Fills the list with the current search text, which starts empty, so every item is
			// shown at first.
			ReloadItems();
		}

		/// <summary>
		/// Detaches from the manager's events so the manager stops calling into this instance.
		/// </summary>
		public void Dispose()
		{
			shoppingItemManager.ShoppingItemAdded -= ShoppingItemAdded;
			shoppingItemManager.ShoppingItemEdited -= ShoppingItemEdited;
			shoppingItemManager.ShoppingItemDeleted -= ShoppingItemDeleted;
			shoppingItemManager.PurchasedItemsCleared -= PurchasedItemsCleared;
		}
		#endregion

		#region Methods
		protected abstract bool IsItemSelected(ShoppingItem item);
		protected abstract string GetGroup(ShoppingItem item);
		protected abstract string GetQuantity(ShoppingItem item);

		/// <summary>
		/// Matches the search text at the start of the name or at the start of any word, where
		/// words are split by a space or a hyphen. Example: "ap" in "Grape apple" is first found at
		/// index 2, after 'r', so the search resumes at 3 and finds index 6, after a space, giving
		/// true.
		/// </summary>
		protected virtual bool CanShowItem(ShoppingItem item)
		{
			if (currentSearchText == string.Empty)
				return true;

			// Starting at -1 makes the first IndexOf search from position 0.
			int searchTextIndex = -1;

			while (true)
			{
				searchTextIndex = item.Name.IndexOf(currentSearchText, searchTextIndex + 1, StringComparison.OrdinalIgnoreCase);

				// Not found
				if (searchTextIndex == -1)
					return false;

				// Matches the start of the name
				if (searchTextIndex == 0)
					return true;

				// Matches the start of a word
				char prevChar = item.Name[searchTextIndex - 1];
				if (prevChar == ' ' || prevChar == '-')
					return true;
			}
		}

		protected virtual void ItemsChanged()
		{

		}

		protected virtual bool IsListCategorySelected(ListCategoryViewModel list)
		{
			return false;
		}

		protected void ReloadItems()
		{
			Items.Clear();

			var shoppingItems = shoppingItemManager.GetItems();

			// Items are grouped by the subclass's group together with IsOneOffItem, so one group
			// name can yield two categories; groups are ordered by that key and items by name.
			foreach (var group in shoppingItems.Where(CanShowItem).GroupBy(x => new ListGrouping(GetGroup(x), x.IsOneOffItem)).OrderBy(x => x.Key))
			{
				var category = new ListCategoryViewModel(group.Key);
				Items.Add(category);

				foreach (var item in group.OrderBy(x => x.Name))
				{
					var itemViewModel = new ListItemViewModel(item, IsItemSelected, GetQuantity);
					category.Add(itemViewModel);
				}

				// Selection is computed after the category holds all of its items.
				category.IsSelected = IsListCategorySelected(category);
			}
		}

		private void ShoppingItemAdded(object sender, ShoppingItemChangedEventArgs e)
		{
			if (CanShowItem(e.ShoppingItem))
				AddShoppingItem(e.ShoppingItem);
		}

		private void ShoppingItemEdited(object sender, ShoppingItemEditedEventArgs e)
		{
			ShoppingItemEdited(e.OldShoppingItem, e.NewShoppingItem);
		}

		/// <summary>
		/// Compares visibility before and after the edit. Hidden-to-visible adds, visible-to-hidden
		/// deletes, visible-to-visible updates, and hidden-to-hidden leaves the list alone.
		/// </summary>
		private void ShoppingItemEdited(ShoppingItem oldItem, ShoppingItem newItem)
		{
			bool old = CanShowItem(oldItem);
			bool cur = CanShowItem(newItem);

			if (old && !cur)
				DeleteShoppingItem(oldItem);
			else if (!old && cur)
				AddShoppingItem(newItem);
			else if (old && cur)
				UpdateShoppingItem(newItem);
		}

		private void ShoppingItemDeleted(object sender, ShoppingItemChangedEventArgs e)
		{
			DeleteShoppingItem(e.ShoppingItem);
		}

		private void PurchasedItemsCleared(object sender, PurchasedItemsClearedEventArgs e)
		{
			// Edits are applied before deletions.
			foreach (var edited in e.EditedItems)
				ShoppingItemEdited(edited.OldItem, edited.NewItem);

			foreach (var deletedItem in e.DeletedItems)
				DeleteShoppingItem(deletedItem);
		}

		/// <summary>
		/// Reuses the category with an equal grouping, or creates one and inserts it in key order;
		/// the item goes in by name order.
		/// </summary>
		private void AddShoppingItem(ShoppingItem item)
		{
			var grouping = new ListGrouping(GetGroup(item), item.IsOneOffItem);
			var category = Items.FirstOrDefault(x => x.Group == grouping);

			// If we didn't find the category, add it
			if (category == null)
			{
				category = new ListCategoryViewModel(grouping);
				Items.InsertOrdered(category, x => x.Group);
			}

			var itemViewModel = new ListItemViewModel(item, IsItemSelected, GetQuantity);
			category.InsertOrdered(itemViewModel, x => x.Name);

			category.IsSelected = IsListCategorySelected(category);

			ItemsChanged();
		}

		private void UpdateShoppingItem(ShoppingItem item)
		{
			var grouping = new ListGrouping(GetGroup(item), item.IsOneOffItem);

			// Find the existing category group
			foreach (var category in Items)
			{
				// Find existing item
				foreach (var itemViewModel in category)
				{
					// Items are matched by Id, since the edited item is a different object from
					// the one held by the row.
					if (itemViewModel.ShoppingItem.Id == item.Id)
					{
						// if the grouping changed, remove the item from this grouping
						if (grouping != category.Group)
						{
							category.Remove(itemViewModel);

							if (category.Count == 0)
								Items.Remove(category);

							AddShoppingItem(item);
						}
						else
							itemViewModel.Update(item);

						// The category may have just been removed from Items, so its selection is
						// refreshed only while it still holds rows.
						if (category.Count > 0)
							category.IsSelected = IsListCategorySelected(category);

						ItemsChanged();
						// Returning right after changing the collections means neither foreach
						// goes on enumerating them.
						return;
					}
				}
			}

			// must have been an edited item, not a one-off item
			AddShoppingItem(item);
		}

		/// <summary>
		/// An item not found in any category leaves the list unchanged.
		/// </summary>
		private void DeleteShoppingItem(ShoppingItem item)
		{
			// Find the existing category group
			foreach (var category in Items)
			{
				// Find the existing item
				foreach (var itemViewModel in category)
				{
					if (itemViewModel.ShoppingItem.Id == item.Id)
					{
						// Remove item from list
						category.Remove(itemViewModel);

						// remove the category if it's empty
						if (category.Count == 0)
							Items.Remove(category);
						else
							category.IsSelected = IsListCategorySelected(category);

						ItemsChanged();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Null becomes empty and the text is trimmed; text equal to the current one, ignoring
		/// case, does nothing.
		/// </summary>
		protected void SetSearchText(string searchText)
		{
			if (searchText == null)
				searchText = string.Empty;

			searchText = searchText.Trim();

			if (string.Equals(searchText, currentSearchText, StringComparison.OrdinalIgnoreCase))
				return;

			var searchTextLengthened = searchText.StartsWith(currentSearchText, StringComparison.OrdinalIgnoreCase);
			var oldSearchText = currentSearchText;
			currentSearchText = searchText;

			// When the new text extends a non-empty old one, any item matching the new text also
			// matched the old one, so the shown items can only shrink and are pruned in place.
			// Example: "ap" to "app" prunes, while "app" to "ap", or "" to "a", reloads.
			if (searchTextLengthened && oldSearchText.Length > 0)
			{
				// Walking both levels backwards keeps the RemoveAt indexes valid as rows and
				// categories are removed.
				for (var categoryIndex = Items.Count - 1; categoryIndex >= 0; categoryIndex--)
				{
					var category = Items[categoryIndex];

					for (var itemIndex = category.Count - 1; itemIndex >= 0; itemIndex--)
					{
						var item = category[itemIndex];

						if (!CanShowItem(item.ShoppingItem))
						{
							category.RemoveAt(itemIndex);

							if (category.Count == 0)
								Items.RemoveAt(categoryIndex);
						}
					}
				}
			}
			else
				ReloadItems();
		}
		#endregion
	}
}
