/*
 * Wraps a ShoppingItem for display as a name, a label with its quantity, a selection flag and a
 * favourite flag. The selection and quantity come from delegates supplied by the owning list, so
 * each list decides what those mean for it. Update can be called again with a newer item, and each
 * property raises a change notification only when its value changes.
 */
using System;
using ShoppingList.Domain;
using ShoppingList.Presentation.Framework;

namespace ShoppingList.Presentation.Pages
{
    // A ListItemViewModel is really an item displayed in a list such as
    // the shopping list or to-buy list.
    public class ListItemViewModel : PropertyChangedBase
    {
        private readonly Func<ShoppingItem, bool> isSelectedSelector;
        private readonly Func<ShoppingItem, string> quantitySelector;

        private string _nameWithQuantity;
        private string _name;
        private bool _isSelected;
        private bool _isFavourite;

        public ShoppingItem ShoppingItem { get; private set; }
        public string NameWithQuantity
        {
            get { return _nameWithQuantity; }
            private set { SetAndNotify(ref _nameWithQuantity, value, nameof(NameWithQuantity)); }
        }

        public string Name
        {
            get { return _name; }
            private set { SetAndNotify(ref _name, value, nameof(Name)); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            private set { SetAndNotify(ref _isSelected, value, nameof(IsSelected)); }
        }

        public bool IsFavourite
        {
            get { return _isFavourite; }
            set { SetAndNotify(ref _isFavourite, value, nameof(IsFavourite)); }
        }

        public ListItemViewModel(ShoppingItem shoppingItem, Func<ShoppingItem, bool> isSelectedSelector, Func<ShoppingItem, string> quantitySelector)
        {
            this.isSelectedSelector = isSelectedSelector;
            this.quantitySelector = quantitySelector;
            // The selectors must be assigned before Update, because Update calls both of them.
            Update(shoppingItem);
        }

        public void Update(ShoppingItem shoppingItem)
        {
            ShoppingItem = shoppingItem;
            // A blank or whitespace item name is shown as "(Unnamed)".
            Name = string.IsNullOrWhiteSpace(shoppingItem.Name) ? "(Unnamed)" : shoppingItem.Name;
            var quantity = quantitySelector(shoppingItem);
            // Name must be set first because this line reads it. For example, "Milk" with quantity
            // "2" becomes "Milk (2)", and a null or empty quantity leaves just "Milk".
            NameWithQuantity = string.IsNullOrEmpty(quantity) ? Name : $"{Name} ({quantity})";
            IsSelected = isSelectedSelector(shoppingItem);
            IsFavourite = shoppingItem.IsFavourite;
        }
    }
}
