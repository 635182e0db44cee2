/*
 * Tests ShoppingItem's transitions: Choose, Unchoose, Purchase, Unpurchase, ClearPurchased,
 * CreateOneOff, Update and the setters. Each returns an item, which the assertions read. Text is
 * trimmed, and a quantity is kept only while the item is chosen and a purchased quantity only
 * while it is purchased. An edit that changes nothing returns the same instance, and items compare
 * by value, Id included.
 */
using System;
using ShoppingList.Domain;
using Xunit;

namespace ShoppingList.Tests
{
    public class ShoppingItemTests
    {
        private static readonly Guid Id = Guid.NewGuid();

        [Fact]
        public void TextIsTrimmedAndQuantitiesAreKeptOnlyWhileChosenOrPurchased()
        {
            // The name and aisle are trimmed and the null category becomes "". Both quantities are
            // dropped because there is no chosen date and no purchase date.
            var item = new ShoppingItem(Id, " Milk ", null, " 4 ", null, "2", false, null, "1");
            Assert.Equal(("Milk", "", "4", "", ""), (item.Name, item.Category, item.Aisle, item.Quantity, item.PurchasedQuantity));

            // Choose dates the choice today and trims the quantity.
            var chosen = item.Choose(" 2 ");
            Assert.Equal((DateTime.Today, "2", true), (chosen.ChosenOn, chosen.Quantity, chosen.IsChosen));
            Assert.Equal(("", false), (chosen.Unchoose().Quantity, chosen.Unchoose().IsChosen));
        }

        [Fact]
        public void PurchaseMovesTheQuantityAndUnpurchaseMergesItBack()
        {
            // Purchasing ends the choice, dates the purchase today and moves "2" into
            // PurchasedQuantity.
            var purchased = ShoppingItem.Create("Milk").Choose("2").Purchase();
            Assert.Equal((false, DateTime.Today, "2"), (purchased.IsChosen, purchased.PurchasedOn, purchased.PurchasedQuantity));

            Assert.Equal("2", purchased.Unpurchase().Quantity);
            // Choosing again with a blank quantity trims to "", which adds nothing when merged
            // back, so the result stays "2".
            Assert.Equal("2", purchased.Choose(" ").Unpurchase().Quantity);
            // An empty purchased quantity merged with a new "3" gives just "3".
            Assert.Equal("3", ShoppingItem.Create("Milk").Choose("").Purchase().Choose("3").Unpurchase().Quantity);

            var unpurchased = purchased.Unpurchase();
            // Unpurchasing leaves the item chosen today, no longer purchased, with its purchased
            // quantity cleared.
            Assert.Equal((DateTime.Today, false, ""), (unpurchased.ChosenOn, unpurchased.IsPurchased, unpurchased.PurchasedQuantity));
        }

        [Fact]
        public void ClearPurchasedKeepsTheChoiceAndOneOffItemsStartChosen()
        {
            // ClearPurchased drops the purchase but keeps the later choice and its "1".
            var cleared = ShoppingItem.Create("Milk").Choose("2").Purchase().Choose("1").ClearPurchased();
            Assert.Equal((true, "1", false), (cleared.IsChosen, cleared.Quantity, cleared.IsPurchased));

            var oneOff = ShoppingItem.CreateOneOff("Batteries");
            Assert.Equal((true, DateTime.Today, false), (oneOff.IsOneOffItem, oneOff.ChosenOn, oneOff.IsFavourite));
        }

        [Fact]
        public void UnchangedEditsKeepTheSameItemAndItemsAreEqualByValue()
        {
            var item = new ShoppingItem(Id, "Milk", "Dairy", "4");

            // Each call repeats the current values; SetQuantity("") matches because an unchosen
            // item's quantity is already "".
            Assert.Same(item, item.Update("Milk", "Dairy", "4", false, false));
            Assert.Same(item, item.SetName("Milk"));
            Assert.Same(item, item.SetAisle("4"));
            Assert.Same(item, item.SetQuantity(""));

            // The fourth Update argument sets PromptForQuantity, so this call returns a different
            // item.
            var changed = item.Update("Milk", "Dairy", "4", true, false);
            Assert.True(changed.PromptForQuantity);
            Assert.Equal(item, new ShoppingItem(Id, "Milk", "Dairy", "4"));
            // Equal fields give equal hash codes.
            Assert.Equal(item.GetHashCode(), new ShoppingItem(Id, "Milk", "Dairy", "4").GetHashCode());
            Assert.NotEqual(item, changed);
            // Create assigns a new Id, so an item with otherwise equal fields is still unequal.
            Assert.NotEqual(item, ShoppingItem.Create("Milk").SetAisle("4").Update("Milk", "Dairy", "4", false, false));
        }
    }
}
