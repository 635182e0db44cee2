/*
 * Models one shopping-list entry as an immutable value: every change method returns a new instance
 * built through the single constructor, which trims text, turns null text into empty strings and
 * blanks any quantity whose matching date is absent. ChosenOn marks an item as on the list,
 * PurchasedOn marks it as bought, and Purchase and Unpurchase carry the quantity between the two.
 * Equals compares every field, so callers detect a real change by comparing the old and new
 * instances.
 */
using System;

namespace ShoppingList.Domain
{
    public sealed class ShoppingItem
    {
        public Guid Id { get; }
        public string Name { get; }
        public string Category { get; }
        public string Aisle { get; }
        public DateTime? ChosenOn { get; }
        public bool IsChosen => ChosenOn.HasValue;
        public string Quantity { get; }
        public bool PromptForQuantity { get; }
        public DateTime? PurchasedOn { get; }
        public bool IsPurchased => PurchasedOn.HasValue;
        public string PurchasedQuantity { get; }
        public bool IsOneOffItem { get; }
        public bool IsFavourite { get; }

        /// <summary>
        /// Creates an ordinary item with a fresh Id that is neither chosen nor purchased.
        /// </summary>
        public static ShoppingItem Create(string name = null)
        {
            return new ShoppingItem(Guid.NewGuid(), name);
        }

        /// <summary>
        /// Creates an item that is already chosen for today, with no quantity. The one-off flag
        /// makes the manager delete it, instead of keeping it, once its purchase is cleared.
        /// </summary>
        public static ShoppingItem CreateOneOff(string name = null)
        {
            return new ShoppingItem(Guid.NewGuid(), name, null, null, DateTime.Today, null, false, null, null, true);
        }

        public ShoppingItem(
            Guid id,
            string name = null,
            string category = null,
            string aisle = null,
            DateTime? chosenOn = null,
            string quantity = null,
            bool promptForQuantity = false,
            DateTime? purchasedOn = null,
            string purchasedQuantity = null,
            bool isOneOffItem = false,
            bool isFavourite = false)
        {
            Id = id;
            Name = (name ?? string.Empty).Trim();
            Category = (category ?? string.Empty).Trim();
            Aisle = (aisle ?? string.Empty).Trim();
            ChosenOn = chosenOn;
            // A quantity exists only while the item is chosen, so passing a quantity with a null
            // chosenOn stores an empty string. PurchasedQuantity is tied to PurchasedOn in the
            // same way.
            Quantity = chosenOn == null ? string.Empty : (quantity ?? string.Empty).Trim();
            PromptForQuantity = promptForQuantity;
            PurchasedOn = purchasedOn;
            PurchasedQuantity = purchasedOn == null ? string.Empty : (purchasedQuantity ?? string.Empty).Trim();
            IsOneOffItem = isOneOffItem;
            IsFavourite = isFavourite;
        }

        /// <summary>
        /// Returns this instance when the text equals the stored value. The check uses the raw
        /// argument, so " 2 " against "2" builds a new instance that then Equals the old one after
        /// trimming. SetName and SetAisle work the same way.
        /// </summary>
        public ShoppingItem SetQuantity(string quantity)
        {
            if (quantity == Quantity)
                return this;
            
            return new ShoppingItem(Id, Name, Category, Aisle, ChosenOn, quantity, PromptForQuantity, PurchasedOn, PurchasedQuantity, IsOneOffItem, IsFavourite);
        }

        public ShoppingItem SetName(string name)
        {
            if (name == Name)
                return this;
            
            return new ShoppingItem(Id, name, Category, Aisle, ChosenOn, Quantity, PromptForQuantity, PurchasedOn, PurchasedQuantity, IsOneOffItem, IsFavourite);
        }

        public ShoppingItem SetAisle(string aisle)
        {
            if (aisle == Aisle)
                return this;

            return new ShoppingItem(Id, Name, Category, aisle, ChosenOn, Quantity, PromptForQuantity, PurchasedOn, PurchasedQuantity, IsOneOffItem, IsFavourite);
        }

        /// <summary>
        /// Always stamps today's date, so choosing again an item chosen on an earlier day gives a
        /// different instance even with the same quantity. The quantity is replaced, not merged.
        /// </summary>
        public ShoppingItem Choose(string quantity)
        {
            return new ShoppingItem(Id, Name, Category, Aisle, DateTime.Today, quantity, PromptForQuantity, PurchasedOn, PurchasedQuantity, IsOneOffItem, IsFavourite);
        }

        public ShoppingItem Unchoose()
        {
            return new ShoppingItem(Id, Name, Category, Aisle, null, null, PromptForQuantity, PurchasedOn, PurchasedQuantity, IsOneOffItem, IsFavourite);
        }

        /// <summary>
        /// Moves the chosen quantity into PurchasedQuantity and clears the choice. For example, an
        /// item chosen with "2" becomes purchased today with "2" and has an empty Quantity.
        /// </summary>
        public ShoppingItem Purchase()
        {
            return new ShoppingItem(Id, Name, Category, Aisle, null, null, PromptForQuantity, DateTime.Today, Quantity, IsOneOffItem, IsFavourite);
        }

        public ShoppingItem Unpurchase()
        {
            // If the item was chosen again after being bought, the two quantities merge: "1" and
            // "2" give "1 + 2", and when either is blank the other is used alone. If it was not
            // chosen, the purchased quantity comes back unchanged.
            var quantity = ChosenOn != null
                ? string.IsNullOrWhiteSpace(Quantity) || string.IsNullOrWhiteSpace(PurchasedQuantity)
                    ? string.IsNullOrWhiteSpace(Quantity) ? PurchasedQuantity : Quantity
                    : Quantity + " + " + PurchasedQuantity
                : PurchasedQuantity;

            return new ShoppingItem(Id, Name, Category, Aisle, DateTime.Today, quantity, PromptForQuantity, null, null, IsOneOffItem, IsFavourite);
        }

        /// <summary>
        /// Drops only the purchase record and keeps any current choice and quantity.
        /// </summary>
        public ShoppingItem ClearPurchased()
        {
            return new ShoppingItem(Id, Name, Category, Aisle, ChosenOn, Quantity, PromptForQuantity, null, null, IsOneOffItem, IsFavourite);
        }

        /// <summary>
        /// Returns this instance when no descriptive field differs. Choice and purchase state carry
        /// over untouched.
        /// </summary>
        public ShoppingItem Update(string name, string category, string aisle, bool promptForQuantity, bool isFavourite)
        {
            if (name == Name &&
                category == Category &&
                aisle == Aisle &&
                promptForQuantity == PromptForQuantity &&
                isFavourite == IsFavourite)
                return this;

            return new ShoppingItem(Id, name, category, aisle, ChosenOn, Quantity, promptForQuantity, PurchasedOn, PurchasedQuantity, IsOneOffItem, isFavourite);
        }

        /// <summary>
        /// Value equality over every field, Id included. The manager relies on it to decide whether
        /// to raise events and save.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherItem = obj as ShoppingItem;
            return ReferenceEquals(this, otherItem) || !ReferenceEquals(otherItem, null) &&
                   Id == otherItem.Id &&
                   Name == otherItem.Name &&
                   Category == otherItem.Category &&
                   Aisle == otherItem.Aisle &&
                   ChosenOn == otherItem.ChosenOn &&
                   Quantity == otherItem.Quantity &&
                   PromptForQuantity == otherItem.PromptForQuantity &&
                   PurchasedOn == otherItem.PurchasedOn &&
                   PurchasedQuantity == otherItem.PurchasedQuantity &&
                   IsOneOffItem == otherItem.IsOneOffItem &&
                   IsFavourite == otherItem.IsFavourite;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 17;
                hashCode = (hashCode * 23) + Id.GetHashCode();
                // The ?? applies to the whole sum, not only to the field's hash. A null ChosenOn
                // or PurchasedOn therefore makes the sum null and restarts the running value at 0,
                // yet equal items still hash alike. unchecked lets the multiplication wrap on
                // overflow.
                hashCode = (hashCode * 23) + Name?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + Category?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + Aisle?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + ChosenOn?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + Quantity?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + PromptForQuantity.GetHashCode();
                hashCode = (hashCode * 23) + PurchasedOn?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + PurchasedQuantity?.GetHashCode() ?? 0;
                hashCode = (hashCode * 23) + IsOneOffItem.GetHashCode();
                hashCode = (hashCode * 23) + IsFavourite.GetHashCode();
                return hashCode;
            }
        }
    }
}
