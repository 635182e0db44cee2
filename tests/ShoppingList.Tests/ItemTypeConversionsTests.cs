/*
 * Tests the mapping between ShoppingItem and ShoppingItemMessage in four forms. A full message
 * fills in defaults: 0 for no date, "" for no text and false. A message without defaults leaves
 * unset fields null. A delta carries only what changed from an older item. An update applies a
 * message onto an existing item. Dates travel as whole days counted from 2000-01-01, and both full
 * and sparse messages must convert back to an equal item.
 */
using System;
using ShoppingList.Contracts;
using ShoppingList.Domain;
using ShoppingList.Utils;
using Xunit;

namespace ShoppingList.Tests
{
    public class ItemTypeConversionsTests
    {
        private static readonly Guid Id = Guid.NewGuid();

        [Fact]
        public void DatesTravelAsDaysSince2000AndZeroMeansNone()
        {
            // 2000-01-11 is 10 days after 2000-01-01, so ChosenOn travels as 10.
            var item = new ShoppingItem(Id, "Milk", chosenOn: new DateTime(2000, 1, 11), quantity: "2");

            var message = item.ToShoppingItemMessage();
            // The full form writes 0 for the missing purchase date, "" for the missing purchased
            // quantity and false for favourite.
            Assert.Equal((10, 0, "", false), (message.ChosenOn, message.PurchasedOn, message.PurchasedQuantity, message.IsFavourite));
            Assert.Equal(item, message.ToShoppingItem());

            var withoutDefaults = item.ToShoppingItemMessageWithoutDefaults();
            // The sparse form still carries the set fields (10 and "2") but leaves every unset
            // field null.
            Assert.Equal((10, "2", (int?)null, (string)null, (bool?)null), (withoutDefaults.ChosenOn, withoutDefaults.Quantity, withoutDefaults.PurchasedOn, withoutDefaults.PurchasedQuantity, withoutDefaults.IsFavourite));
            // Both forms rebuild an equal item, so ToShoppingItem treats null the same as 0, ""
            // and false.
            Assert.Equal(item, withoutDefaults.ToShoppingItem());
        }

        [Fact]
        public void ADeltaCarriesOnlyTheChangedFieldsAndClearedOnesAsEmpty()
        {
            var old = new ShoppingItem(Id, "Milk", "Dairy", chosenOn: new DateTime(2000, 1, 11), quantity: "2");
            // Purchase returns a new item, and the delta is taken against the item as it was
            // before.
            var delta = old.Purchase().ToShoppingItemMessageFromDelta(old);

            // The Id always travels; Name and Category did not change, so they are null.
            Assert.Equal((Id, (string)null, (string)null), (delta.Id, delta.Name, delta.Category));
            // Purchase ended the choice, so ChosenOn 0 and Quantity "" mark those fields as
            // cleared. PurchasedOn becomes today's day count, and the "2" moves over to
            // PurchasedQuantity.
            Assert.Equal((0, "", (DateTime.Today - new DateTime(2000, 1, 1)).Days, "2"), (delta.ChosenOn, delta.Quantity, delta.PurchasedOn, delta.PurchasedQuantity));
            Assert.Null(delta.IsFavourite);
            // A delta between two items with different Ids throws ArgumentException.
            Assert.Throws<ArgumentException>(() => old.ToShoppingItemMessageFromDelta(ShoppingItem.Create("Milk")));
        }

        [Fact]
        public void AnUpdateKeepsWhatIsNullAndClearsADateOfZero()
        {
            var item = new ShoppingItem(Id, "Milk", "Dairy", "4", new DateTime(2000, 1, 11), "2", isFavourite: true);

            // Null fields mean "keep". Aisle "" clears the aisle, ChosenOn 0 clears the chosen
            // date, and PurchasedOn 20 sets a date.
            var updated = item.UpdateFromShoppingItemMessage(new ShoppingItemMessage { Id = Id, Aisle = "", ChosenOn = 0, PurchasedOn = 20 });

            // Day 20 is 2000-01-21. The aisle is cleared, the chosen date and its quantity are
            // gone, and name, category and favourite are kept because the message left them null.
            Assert.Equal(new ShoppingItem(Id, "Milk", "Dairy", "", null, null, false, new DateTime(2000, 1, 21), null, false, true), updated);
            // A message holding only the Id leaves the name as the very same string instance.
            Assert.Same(item.Name, item.UpdateFromShoppingItemMessage(new ShoppingItemMessage { Id = Id }).Name);
            // An Id that differs from the item's throws ArgumentException.
            Assert.Throws<ArgumentException>(() => item.UpdateFromShoppingItemMessage(new ShoppingItemMessage { Id = Guid.NewGuid() }));
        }
    }
}
