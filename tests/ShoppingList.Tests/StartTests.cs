/*
 * Starts the app on a two-item data.json and checks the first screen. The Kitchen and Shopping
 * tabs exist with their view models, both lists are built from the file, and both show
 * "Disconnected", because Start without a server address points at a local port where nothing
 * listens.
 */
using System.Linq;
using ShoppingList.Presentation.Pages;
using Xamarin.Forms;
using Xunit;

namespace ShoppingList.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsKitchenAndShoppingTabsFromTheDataFolderAndIsDisconnected()
        {
            // Milk is a Dairy favourite. Bread has aisle 4 and a fixed chosen day count in place
            // of today's.
            var app = RunningApp.Start(
                "{'Version':1,'Items':[{'Id':'00000000-0000-0000-0000-000000000001','n':'Milk','c':'Dairy','f':true}," +
                "{'Id':'00000000-0000-0000-0000-000000000002','n':'Bread','a':'4','co':9000}]}");

            Assert.Equal(new[] { "Kitchen", "Shopping" }, app.Shell.Children.Select(x => x.Title));
            Assert.IsType<KitchenListViewModel>(app.KitchenView.BindingContext);
            Assert.IsType<ShoppingViewModel>(app.ShoppingView.BindingContext);
            // Bread shows in the Kitchen because it is chosen, though it is not a favourite; its
            // empty category sorts as "(None)", ahead of Dairy.
            Assert.Equal(new[] { "(None): Bread", "Dairy: Milk" }, RunningApp.Rows(RunningApp.List(app.KitchenView)));
            // Only the chosen Bread is on the Shopping list, under its aisle.
            Assert.Equal(new[] { "4: Bread" }, RunningApp.Rows(RunningApp.List(app.ShoppingView)));
            Assert.Equal("Disconnected", RunningApp.ConnectivityLine(app.KitchenView));
            Assert.Equal("Disconnected", RunningApp.ConnectivityLine(app.ShoppingView));
        }
    }
}
