/*
 * Tests the ordering helpers. NaturalSortComparer compares leading numbers by value and the rest
 * ignoring case. ListGrouping sorts one-off groups first, then the unnamed group, then names in
 * natural order; it matches named groups ignoring case and treats all one-off groups as equal.
 * InsertOrdered places a new element after every element whose key compares equal.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ShoppingList.Presentation.Pages;
using ShoppingList.Utils;
using Xunit;

namespace ShoppingList.Tests
{
    public class OrderTests
    {
        [Fact]
        public void NaturalSortComparesLeadingNumbersAsNumbersAndTheRestIgnoringCase()
        {
            var sorted = new[] { "10 eggs", "banana", "9 eggs", "Apple", "10 Apples", "2" }.OrderBy(x => x, NaturalSortComparer.CurrentCultureIgnoreCase);

            // "9 eggs" comes before "10 Apples" because 9 < 10 as numbers. At an equal 10,
            // "Apples" comes before "eggs" ignoring case. Every string that starts with a digit
            // comes before those that start with a letter.
            Assert.Equal(new[] { "2", "9 eggs", "10 Apples", "10 eggs", "Apple", "banana" }, sorted);
            Assert.Equal(0, NaturalSortComparer.CurrentCultureIgnoreCase.Compare("milk", "MILK"));
        }

        [Fact]
        public void OneOffGroupsComeFirstAndNamedGroupsMatchIgnoringCase()
        {
            var groups = new[] { new ListGrouping("10", false), new ListGrouping("9", false), new ListGrouping("x", true), new ListGrouping(null, false) };

            Assert.Equal(new[] { true, false, false, false }, groups.OrderBy(x => x).Select(x => x.IsOneOff));
            // After the one-off group, the null name comes first, then "9" before "10" in natural
            // order.
            Assert.Equal(new[] { null, "9", "10" }, groups.OrderBy(x => x).Skip(1).Select(x => x.Name));
            Assert.True(new ListGrouping("Dairy", false) == new ListGrouping("DAIRY", false));
            // One-off groupings are equal whatever their names.
            Assert.True(new ListGrouping("a", true) == new ListGrouping("b", true));
            // The same name with a different one-off flag is unequal, and comparing to a plain
            // string returns false.
            Assert.False(new ListGrouping("a", true).Equals(new ListGrouping("a", false)));
            Assert.False(new ListGrouping("a", false).Equals("a"));
        }

        [Fact]
        public void AnInsertedItemGoesInOrderAfterThoseWithAnEqualKey()
        {
            var items = new ObservableCollection<Tuple<string, int>> { Tuple.Create("Bread", 1), Tuple.Create("Milk", 2), Tuple.Create("Tea", 3) };

            // "Milk" equals an existing key, so it goes after Milk 2 and before Tea; "Apple" goes
            // to the front.
            items.InsertOrdered(Tuple.Create("Milk", 4), x => x.Item1);
            items.InsertOrdered(Tuple.Create("Apple", 5), x => x.Item1);

            Assert.Equal(new[] { 5, 1, 2, 4, 3 }, items.Select(x => x.Item2));
        }
    }
}
