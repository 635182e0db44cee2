/*
 * Converts between the domain ShoppingItem and the ShoppingItemMessage contract, and stores dates
 * as whole days since 1 January 2000, with 0 meaning no date. There are three outgoing forms: a
 * full message with empty strings for missing text, a sparse message with default values turned
 * into null, and a delta that holds only the fields that differ from an older item. Coming back,
 * ToShoppingItem builds a new item with false for missing flags. UpdateFromShoppingItemMessage
 * lays only the non-null message fields over an existing item, so fields a delta or sparse message
 * leaves out stay as they were.
 */
using System;
using ShoppingList.Contracts;
using ShoppingList.Domain;

namespace ShoppingList.Utils
{
    public static class ItemTypeConversions
    {
        private static readonly DateTime epoch = new DateTime(2000, 1, 1);

        private static int DateTimeToInt(DateTime? dateTime)
        {
            if (dateTime == null)
            {
                return 0;
            }
            // The cast cuts off partial days, so the time of day is lost. For example, 3 January
            // 2000 at noon gives 2.5 days and stores 2. Dates before the epoch give negative
            // values. The epoch day itself stores as 0 and so reads back as null.
            return (int)(dateTime.Value - epoch).TotalDays;
        }

        private static DateTime? IntToDateTime(int? value)
        {
            // Null and 0 both mean no date. Any other value, negatives included, is added to the
            // epoch as days.
            if (value == null || value == 0)
            {
                return null;
            }
            return epoch.AddDays(value.Value);
        }

        public static ShoppingItemMessage ToShoppingItemMessage(this ShoppingItem shoppingItem)
        {
            return new ShoppingItemMessage
            {
                Id = shoppingItem.Id,
                Name = shoppingItem.Name ?? "",
                Category = shoppingItem.Category ?? "",
                Aisle = shoppingItem.Aisle ?? "",
                ChosenOn = DateTimeToInt(shoppingItem.ChosenOn),
                Quantity = shoppingItem.Quantity ?? "",
                PromptForQuantity = shoppingItem.PromptForQuantity,
                PurchasedOn = DateTimeToInt(shoppingItem.PurchasedOn),
                PurchasedQuantity = shoppingItem.PurchasedQuantity ?? "",
                IsOneOffItem = shoppingItem.IsOneOffItem,
                IsFavourite = shoppingItem.IsFavourite,
            };
        }

        /// <summary>
        /// These helpers turn false, 0 and empty strings into null, so the sparse message carries
        /// only values that aren't defaults.
        /// </summary>
        static bool? ToNull(this bool input) => input ? true : (bool?)null;

        static int? ToNull(this int input) => input != 0 ? input : (int?)null;

        static string ToNull(this string input) => string.IsNullOrEmpty(input) ? null : input;

        public static ShoppingItemMessage ToShoppingItemMessageWithoutDefaults(this ShoppingItem shoppingItem)
        {
            return new ShoppingItemMessage
            {
                Id = shoppingItem.Id,
                Name = shoppingItem.Name.ToNull(),
                Category = shoppingItem.Category.ToNull(),
                Aisle = shoppingItem.Aisle.ToNull(),
                ChosenOn = DateTimeToInt(shoppingItem.ChosenOn).ToNull(),
                Quantity = shoppingItem.Quantity.ToNull(),
                PromptForQuantity = shoppingItem.PromptForQuantity.ToNull(),
                PurchasedOn = DateTimeToInt(shoppingItem.PurchasedOn).ToNull(),
                PurchasedQuantity = shoppingItem.PurchasedQuantity.ToNull(),
                IsOneOffItem = shoppingItem.IsOneOffItem.ToNull(),
                IsFavourite = shoppingItem.IsFavourite.ToNull(),
            };
        }

        public static ShoppingItemMessage ToShoppingItemMessageFromDelta(this ShoppingItem newItem, ShoppingItem oldItem)
        {
            // A delta only makes sense between two versions of one item, so differing Ids are
            // rejected.
            if (newItem.Id != oldItem.Id) throw new ArgumentException("Items must have the same Id");

            var message = new ShoppingItemMessage { Id = newItem.Id };

            // Each field is set only when it changed and stays null otherwise. A changed string
            // that is now null is sent as an empty string, so it still counts as present.
            if (newItem.Name != oldItem.Name)
            {
                message.Name = newItem.Name ?? "";
            }

            if (newItem.Category != oldItem.Category)
            {
                message.Category = newItem.Category ?? "";
            }

            if (newItem.Aisle != oldItem.Aisle)
            {
                message.Aisle = newItem.Aisle ?? "";
            }

            if (newItem.ChosenOn != oldItem.ChosenOn)
            {
                // A cleared date is sent as 0 rather than null. The receiver's
                // UpdateFromShoppingItemMessage then sees a non-null 0 and clears its own date
                // through IntToDateTime.
                message.ChosenOn = DateTimeToInt(newItem.ChosenOn);
            }

            if (newItem.Quantity != oldItem.Quantity)
            {
                message.Quantity = newItem.Quantity ?? "";
            }

            if (newItem.PromptForQuantity != oldItem.PromptForQuantity)
            {
                message.PromptForQuantity = newItem.PromptForQuantity;
            }

            if (newItem.PurchasedOn != oldItem.PurchasedOn)
            {
                message.PurchasedOn = DateTimeToInt(newItem.PurchasedOn);
            }

            if (newItem.PurchasedQuantity != oldItem.PurchasedQuantity)
            {
                message.PurchasedQuantity = newItem.PurchasedQuantity ?? "";
            }

            if (newItem.IsOneOffItem != oldItem.IsOneOffItem)
            {
                message.IsOneOffItem = newItem.IsOneOffItem;
            }

            if (newItem.IsFavourite != oldItem.IsFavourite)
            {
                message.IsFavourite = newItem.IsFavourite;
            }

            return message;
        }

        public static ShoppingItem ToShoppingItem(this ShoppingItemMessage message)
        {
            // Strings are copied as they arrive, null included, while missing flags become false.
            return new ShoppingItem(
                message.Id,
                message.Name,
                message.Category,
                message.Aisle,
                IntToDateTime(message.ChosenOn),
                message.Quantity,
                message.PromptForQuantity ?? false,
                IntToDateTime(message.PurchasedOn),
                message.PurchasedQuantity,
                message.IsOneOffItem ?? false,
                message.IsFavourite ?? false);
        }

        public static ShoppingItem UpdateFromShoppingItemMessage(this ShoppingItem item, ShoppingItemMessage message)
        {
            // Null message fields keep the item's value. Non-null ones replace it, so an empty
            // string overwrites the text and 0 clears a date.
            if (item.Id != message.Id) throw new ArgumentException("Must have the same ID");

            return new ShoppingItem(
                item.Id,
                message.Name ?? item.Name,
                message.Category ?? item.Category,
                message.Aisle ?? item.Aisle,
                message.ChosenOn == null ? item.ChosenOn : IntToDateTime(message.ChosenOn),
                message.Quantity ?? item.Quantity,
                message.PromptForQuantity ?? item.PromptForQuantity,
                message.PurchasedOn == null ? item.PurchasedOn : IntToDateTime(message.PurchasedOn),
                message.PurchasedQuantity ?? item.PurchasedQuantity,
                message.IsOneOffItem ?? item.IsOneOffItem,
                message.IsFavourite ?? item.IsFavourite);
        }
    }
}
