/*
 * Provides the item-editing page and the view model behind it. The view model copies one shopping
 * item's fields into bindable properties. It also builds category and aisle suggestion lists from
 * all stored items. When the page disappears, it writes the edited values back through the item
 * manager.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ShoppingList.Domain;
using ShoppingList.Presentation.Controls;
using ShoppingList.Presentation.Framework;
using ShoppingList.Utils;

namespace ShoppingList.Presentation.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditItemView : ContentPage
	{
		public EditItemView()
		{
			InitializeComponent();
		}
	}

	public class EditItemViewModel : ViewModel
	{
		private readonly INavigationController navigationController;
		private readonly ShoppingItemManager shoppingItemManager;

		/// <summary>
		/// Not readonly, because each save replaces it with the result of Update, so a later save
		/// builds on the last saved state.
		/// </summary>
		private ShoppingItem shoppingItem;

		private string _name;
		private string _category;
		private IReadOnlyList<string> _categories;
		private string _aisle;
		private IReadOnlyList<string> _aisles;
		private bool _promptForQuantity;
		private bool _isFavourite;

		public string Name
		{
			get => _name;
			set => SetAndNotify(ref _name, value);
		}

		public string Category
		{
			get => _category;
			set => SetAndNotify(ref _category, value);
		}

		public IReadOnlyList<string> Categories
		{
			get => _categories;
			private set => SetAndNotify(ref _categories, value);
		}

		public string Aisle
		{
			get => _aisle;
			set => SetAndNotify(ref _aisle, value);
		}

		public IReadOnlyList<string> Aisles
		{
			get => _aisles;
			private set => SetAndNotify(ref _aisles, value);
		}

		public bool PromptForQuantity
		{
			get => _promptForQuantity;
			set => SetAndNotify(ref _promptForQuantity, value);
		}

		public bool IsFavourite
		{
			get => _isFavourite;
			set => SetAndNotify(ref _isFavourite, value);
		}

		public EditItemViewModel(INavigationController navigationController, ShoppingItemManager shoppingItemManager, ShoppingItem shoppingItem)
		{
			this.navigationController = navigationController;
			this.shoppingItemManager = shoppingItemManager;
			this.shoppingItem = shoppingItem;

			// Assigned through the properties rather than the fields, so SetAndNotify runs for the
			// initial values.
			Name = shoppingItem.Name;
			Category = shoppingItem.Category;
			Aisle = shoppingItem.Aisle;
			PromptForQuantity = shoppingItem.PromptForQuantity;
			IsFavourite = shoppingItem.IsFavourite;

			var shoppingItems = this.shoppingItemManager.GetItems();
			// Suggestions come from every stored item: blanks dropped, duplicates removed, natural
			// order ignoring case, so aisle "2" sorts before aisle "10".
			Categories = shoppingItems.Select(x => x.Category).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().OrderBy(x => x, NaturalSortComparer.CurrentCultureIgnoreCase).ToList();
			// Same filtering, de-duplication and ordering as the categories.
			Aisles = shoppingItems.Select(x => x.Aisle).Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().OrderBy(x => x, NaturalSortComparer.CurrentCultureIgnoreCase).ToList();
		}

		/// <summary>
		/// Saving happens before the base call, so it runs as part of the page leaving view, with
		/// no separate save command.
		/// </summary>
		protected override void OnDisappearing()
		{
			PersistItem();

			base.OnDisappearing();
		}

		private void PersistItem()
		{
			// The item is saved only if at least one of name, category or aisle has text; an item
			// left with all three blank is not saved, whatever the two flags hold.
			if (!string.IsNullOrWhiteSpace(Name)
				|| !string.IsNullOrWhiteSpace(Category)
				|| !string.IsNullOrWhiteSpace(Aisle))
			{
				// Update's result replaces the held item before it is passed to SaveShoppingItem.
				shoppingItem = shoppingItem.Update(Name, Category, Aisle, PromptForQuantity, IsFavourite);
				shoppingItemManager.SaveShoppingItem(shoppingItem);
			}
		}
	}
}
