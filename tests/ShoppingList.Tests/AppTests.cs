/*
 * Drives the app through RunningApp helpers and checks what it shows and what it saves to
 * data.json across starts.
 */
using Xunit;
using static ShoppingList.Tests.RunningApp;

namespace ShoppingList.Tests
{
    public class AppTests
    {
        [Fact]
        public void ItemsAreSavedAfterEachChangeAndReadBackAtTheNextStartAndAVersion0FileMakesEveryItemAFavourite()
        {
            var app = Start("{'Version':0,'Items':[{'Id':'00000000-0000-0000-0000-000000000001','n':'Milk'}]}");
            Assert.Equal(new[] { "(None): Milk" }, Rows(List(app.KitchenView)));

            Tap(List(app.KitchenView), "Milk");
            // Tapping an item rewrites the file, so the version-0 file has already been replaced
            // by version 1.
            Assert.Contains("\"Version\":1", ReadData("data.json"));

            var restarted = Restart();
            Assert.Equal(new[] { "(None): Milk" }, Rows(List(restarted.ShoppingView)));
            // After the restart, the saved Milk item carries "f" true, which the version-0 file
            // did not have.
            Assert.Contains("\"f\":true", ReadData("data.json"));
        }

        [Fact]
        public void StartClearsPurchasesFromEarlierDays()
        {
            var app = Start(Data("'n':'Tea','a':'2','po':" + Day(-1), "'n':'Soap','a':'3','po':" + Day(0), "'n':'Batteries','io':true,'po':" + Day(-3)));

            // Tea, whose 'po' is an earlier day, leaves the shopping list but stays in the file.
            // Batteries, with 'io' true and an earlier 'po', is removed from the file.
            Assert.Equal(new[] { "3: Soap" }, Rows(List(app.ShoppingView)));
            Assert.DoesNotContain("Batteries", ReadData("data.json"));
            Assert.Contains("Tea", ReadData("data.json"));
        }
    }
}
