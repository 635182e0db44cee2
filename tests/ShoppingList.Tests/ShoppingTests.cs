/*
 * Drives the Shopping tab of a running app. Chosen and purchased items show grouped by aisle under
 * a progress line. A tap purchases an item, asking for an aisle when it has none, and a second tap
 * unpurchases it, merging quantities. Edit, Remove and Clear change the list and data.json. Queued
 * answers feed the prompts in the order they appear.
 */
using System.Linq;
using System.Threading.Tasks;
using ShoppingList.Presentation.Pages;
using Xamarin.Forms;
using Xunit;
using static ShoppingList.Tests.RunningApp;

namespace ShoppingList.Tests
{
    public class ShoppingTests
    {
        private static string[] ShoppingRows(RunningApp app) => Rows(List(app.ShoppingView));

        /// <summary>
        /// The progress line is the first Label found in the view.
        /// </summary>
        private static string Stats(RunningApp app) => OnMain(() => Find<Label>(app.ShoppingView).First().Text);

        [Fact]
        public void ChosenAndPurchasedItemsGroupByAisleUnderTheProgressLine()
        {
            var chosen = "'co':" + Day(0);
            // Items 1 to 7 are chosen today, with aisle x % 2 + 1: odd items go to aisle "2" and
            // even ones to "1". Tea is unchosen and never shows.
            var app = Start(Data(Enumerable.Range(1, 7).Select(x => "'n':'Item " + x + "','a':'" + (x % 2 + 1) + "'," + chosen).Concat(new[] { "'n':'Tea'" }).ToArray()));
            var list = List(app.ShoppingView);

            Assert.Equal(new[] { "1: Item 2", "1: Item 4", "1: Item 6", "2: Item 1", "2: Item 3", "2: Item 5", "2: Item 7" }, ShoppingRows(app));
            Assert.Equal("Let's get started (7 to get)", Stats(app));

            Tap(list, "Item 1");
            // One of seven purchased: 1/7 is 14.28…%, shown as 14%.
            Assert.Equal("14% complete", Stats(app));

            Tap(list, "Item 2");
            // Two purchased leaves 7 − 2 = 5.
            Assert.Equal("5 to go", Stats(app));

            foreach (var name in new[] { "Item 3", "Item 4", "Item 5", "Item 6", "Item 7" })
                Tap(list, name);
            Assert.Equal("All done!", Stats(app));

            foreach (var name in Enumerable.Range(1, 7).Select(x => "Item " + x))
                ContextAction(list, name, "Remove");
            Assert.Equal("Add items from the Kitchen", Stats(app));
        }

        [Fact]
        public void TapPurchasesAskingForAMissingAisleAndASecondTapUnpurchasesMergingQuantities()
        {
            var app = Start(Data("'n':'Milk','f':true", "'n':'Batteries','io':true,'co':" + Day(0)));
            var list = List(app.ShoppingView);

            // "2" answers Milk's Qty prompt and "7" the aisle prompt when Milk is purchased.
            // Batteries is a one-off item and asks for no aisle.
            app.Answer("2", "7");
            // Qty on the Kitchen list chooses Milk with quantity 2, which puts it on the Shopping
            // list.
            ContextAction(List(app.KitchenView), "Milk", "Qty");
            Tap(list, "Milk");
            Tap(list, "Batteries");

            Assert.Equal(new[] { "One-Off Items: Batteries", "7: Milk (2)" }, ShoppingRows(app));
            // Both rows show as selected because both items are purchased.
            Assert.All(app.Shopping.Items.SelectMany(x => x), x => Assert.True(x.IsSelected));
            Assert.Contains("What aisle is Milk in?", app.Shown);
            Assert.DoesNotContain("What aisle is Batteries in?", app.Shown);

            // Milk is chosen again with "1" while its purchase of "2" stands.
            app.Answer("1");
            ContextAction(List(app.KitchenView), "Milk", "Qty");
            // A tap on the purchased Milk unpurchases it, and the two quantities are joined as "1
            // + 2".
            Tap(list, "Milk");

            Assert.Equal(new[] { "One-Off Items: Batteries", "7: Milk (1 + 2)" }, ShoppingRows(app));
            Assert.False(app.Shopping.Items.Last().Single().IsSelected);
        }

        [Fact]
        public async Task EditOpensTheEditPageAndRemoveTakesTheItemOffTheList()
        {
            // Milk is chosen in aisle 4, and Tea was purchased today with no aisle.
            var app = Start(Data("'n':'Milk','a':'4','co':" + Day(0), "'n':'Tea','po':" + Day(0)));
            // The edit page must open on the Shopping tab, so the shell switches to it first.
            OnMain(() => app.Shell.CurrentPage = app.ShoppingTab);

            ContextAction(List(app.ShoppingView), "Milk", "Edit");
            var edit = (EditItemViewModel)app.ShoppingTab.CurrentPage.BindingContext;
            // The aisle is set through the view model; going back saves it.
            OnMain(() => edit.Aisle = "5");
            await OnMain(() => app.ShoppingTab.PopAsync());
            ContextAction(List(app.ShoppingView), "Tea", "Remove");

            Assert.Equal(new[] { "5: Milk" }, ShoppingRows(app));
            // Only Tea had a purchase date, so no 'po' key is left once it is removed.
            Assert.DoesNotContain("\"po\"", ReadData("data.json"));
        }

        [Fact]
        public void ClearIsEnabledWhileAnItemIsPurchasedAndAsksBeforeClearingPurchases()
        {
            // Tea and the one-off Batteries are purchased; Milk is only chosen.
            var app = Start(Data("'n':'Milk','a':'4','co':" + Day(0), "'n':'Tea','a':'4','po':" + Day(0), "'n':'Batteries','io':true,'po':" + Day(0)));
            // Clear is the only toolbar item, and it is enabled because purchases exist.
            var clear = app.ShoppingView.ToolbarItems.Single();
            Assert.Equal("Clear", clear.Text);
            Assert.True(clear.IsEnabled);

            app.Answer("Cancel");
            Toolbar(app.ShoppingView, "Clear");
            Assert.Equal(new[] { "One-Off Items: Batteries", "4: Milk", "4: Tea" }, ShoppingRows(app));
            Assert.Contains("Clear purchased items?", app.Shown);

            app.Answer("Clear");
            Toolbar(app.ShoppingView, "Clear");
            // Only the chosen Milk stays on the list.
            Assert.Equal(new[] { "4: Milk" }, ShoppingRows(app));
            // The purchased one-off item leaves data.json altogether, and Clear turns off once
            // nothing is purchased.
            Assert.DoesNotContain("Batteries", ReadData("data.json"));
            Assert.False(clear.IsEnabled);
        }
    }
}
