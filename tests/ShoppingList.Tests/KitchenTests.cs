/*
 * Drives the Kitchen tab of a running app through the RunningApp helpers, with every UI touch
 * marshalled to the main thread. The tests cover grouping by category, the star that switches
 * between favourites-plus-chosen and every item, search by word start, the New, Edit, Delete,
 * One-Off and Qty actions, and tap-to-choose. Answers queued before an action are what the prompts
 * and alerts read. Results are checked on the shown rows, on view-model selection state and on
 * data.json.
 */
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ShoppingList.Presentation.Controls;
using ShoppingList.Presentation.Pages;
using Xamarin.Forms;
using Xunit;
using static ShoppingList.Tests.RunningApp;

namespace ShoppingList.Tests
{
    public class KitchenTests
    {
        private static string[] KitchenRows(RunningApp app) => Rows(List(app.KitchenView));

        /// <summary>
        /// Assumes the edit page's content is a StackLayout whose first child is the TableView;
        /// field indexes count the cells of its first section.
        /// </summary>
        private static TableSection EditFields(Page page) => ((TableView)((StackLayout)((EditItemView)page).Content).Children[0]).Root[0];

        /// <summary>
        /// Field 0 is the name and field 1 the category, as the tests below use them.
        /// </summary>
        private static void Type(Page page, int field, string text) => OnMain(() =>
        {
            var cell = EditFields(page)[field];
            // An EntryCell takes its text directly; any other cell is a ViewCell whose StackLayout
            // holds an AutoCompleteView as its second child, and the text goes there.
            if (cell is EntryCell entry)
                entry.Text = text;
            else
                ((AutoCompleteView)((StackLayout)((ViewCell)cell).View).Children[1]).Text = text;
        });

        [Fact]
        public void ItemsGroupByCategoryAndTheStarShowsEveryItem()
        {
            // Milk is a Dairy favourite, Cheese is filed under lower-case "dairy", Bread was
            // chosen today, and Tea has no category.
            var app = Start(Data("'n':'Milk','c':'Dairy','f':true", "'n':'Cheese','c':'dairy'", "'n':'Bread','c':'Bakery','co':" + Day(0), "'n':'Tea'"));
            // The star is the only Label in the view with a gesture recognizer.
            var star = Find<Label>(app.KitchenView).Single(x => x.GestureRecognizers.Count > 0);

            // With the star filled, only favourites and chosen items show: Milk, and Bread because
            // it is chosen. Cheese and Tea are hidden.
            Assert.Equal(new[] { "Bakery: Bread", "Dairy: Milk" }, KitchenRows(app));
            Assert.Equal("★", star.Text);

            OnMain(() => ((TapGestureRecognizer)star.GestureRecognizers[0]).SendTapped(star));

            // With every item shown, Cheese joins the Dairy group because group names match
            // ignoring case; "(None)" is the group for no category and sorts first.
            Assert.Equal(new[] { "(None): Tea", "Bakery: Bread", "Dairy: Cheese", "Dairy: Milk" }, KitchenRows(app));
            Assert.Equal("☆", star.Text);
        }

        [Fact]
        public void SearchMatchesTheStartOfAWordAndLiftsTheFavouritesFilter()
        {
            var app = Start(Data("'n':'Green Peas'", "'n':'Chickpea'", "'n':'Pears'", "'n':'Milk','f':true"));
            var search = Find<SearchBar>(app.KitchenView).Single();

            OnMain(() => search.Text = "pea");
            // "pea" matches the start of a word and ignores case: "Peas" in Green Peas and
            // "Pears", but not Chickpea, where it sits mid-word. Searching also shows
            // non-favourites.
            Assert.Equal(new[] { "(None): Green Peas", "(None): Pears" }, KitchenRows(app));

            OnMain(() => search.Text = "peas");
            Assert.Equal(new[] { "(None): Green Peas" }, KitchenRows(app));

            OnMain(() => search.Text = "");
            // Clearing the search brings back the favourites filter, so only Milk shows.
            Assert.Equal(new[] { "(None): Milk" }, KitchenRows(app));
        }

        [Fact]
        public async Task NewOpensTheEditPageNamedFromTheSearchAndGoingBackSavesIt()
        {
            var app = Start(Data("'n':'Milk','c':'Dairy','a':'10','f':true", "'n':'Cheese','c':'Dairy','a':'9'"));
            // The search text becomes the new item's name.
            OnMain(() => Find<SearchBar>(app.KitchenView).Single().Text = "Tea");

            Toolbar(app.KitchenView, "New");
            var edit = (EditItemViewModel)app.KitchenTab.CurrentPage.BindingContext;
            Assert.Equal("Tea", edit.Name);
            // The suggestions come from the existing items: the two Dairy entries give one
            // category, and the aisles sort naturally, so "9" comes before "10".
            Assert.Equal(new[] { "Dairy" }, edit.Categories);
            Assert.Equal(new[] { "9", "10" }, edit.Aisles);
            Type(app.KitchenTab.CurrentPage, 1, "Drinks");
            // Going back is what saves the item; OnMain<T> hands back the Task of PopAsync so it
            // can be awaited.
            await OnMain(() => app.KitchenTab.PopAsync());

            // The search "Tea" is still active, so the new item is the only row.
            Assert.Equal(new[] { "Drinks: Tea" }, KitchenRows(app));
            // data.json stores fields under short keys: n for the name, c for the category.
            Assert.Contains("\"n\":\"Tea\",\"c\":\"Drinks\"", ReadData("data.json"));

            OnMain(() => Find<SearchBar>(app.KitchenView).Single().Text = "");
            Toolbar(app.KitchenView, "New");
            // A name of a single space trims to empty, so this item is not saved and the file
            // still holds three items.
            Type(app.KitchenTab.CurrentPage, 0, " ");
            await OnMain(() => app.KitchenTab.PopAsync());

            Assert.Equal(3, JObject.Parse(ReadData("data.json"))["Items"].Count());
        }

        [Fact]
        public void OneOffAsksForANameAndCreateSavesItUnderOneOffItems()
        {
            var app = Start(Data());

            // No lines queued: the name prompt reads the end of input, and nothing is created.
            app.Answer();
            Toolbar(app.KitchenView, "One-Off");
            Assert.Empty(KitchenRows(app));

            app.Answer("Batteries");
            Toolbar(app.KitchenView, "One-Off");

            // A one-off item goes into the "One-Off Items" group, and the prompt's title is
            // written to Shown.
            Assert.Equal(new[] { "One-Off Items: Batteries" }, KitchenRows(app));
            Assert.Contains("New One-Off Item", app.Shown);
        }

        [Fact]
        public async Task EditOpensTheEditPageOrForAOneOffItemTheNamePromptAndSavesTheChange()
        {
            // 'io' marks Batteries as a one-off item; it was chosen today.
            var app = Start(Data("'n':'Milk','c':'Dairy','f':true", "'n':'Batteries','io':true,'co':" + Day(0)));

            ContextAction(List(app.KitchenView), "Milk", "Edit");
            Type(app.KitchenTab.CurrentPage, 0, "Whole Milk");
            await OnMain(() => app.KitchenTab.PopAsync());

            // Editing a one-off item goes through a name prompt instead of the edit page, so the
            // answer must be queued before the action.
            app.Answer("AA Batteries");
            ContextAction(List(app.KitchenView), "Batteries", "Edit");

            // The one-off group sorts ahead of every named group.
            Assert.Equal(new[] { "One-Off Items: AA Batteries", "Dairy: Whole Milk" }, KitchenRows(app));
            Assert.Contains("Edit One-Off Item [Batteries]", app.Shown);
        }

        [Fact]
        public void DeleteAsksFirstAndOnlyDeleteRemovesTheItem()
        {
            var app = Start(Data("'n':'Milk','f':true"));

            // "Cancel" at the confirmation keeps the item, though the question was still shown.
            app.Answer("Cancel");
            ContextAction(List(app.KitchenView), "Milk", "Delete");
            Assert.Equal(new[] { "(None): Milk" }, KitchenRows(app));
            Assert.Contains("Delete Milk?", app.Shown);

            app.Answer("Delete");
            ContextAction(List(app.KitchenView), "Milk", "Delete");
            Assert.Empty(KitchenRows(app));
            Assert.DoesNotContain("Milk", ReadData("data.json"));
        }

        [Fact]
        public void TapChoosesAskingForAQuantityWhereTheItemAsksAndQtyReplacesIt()
        {
            // 'p' marks Milk as asking for a quantity when it is chosen; Tea asks nothing.
            var app = Start(Data("'n':'Milk','f':true,'p':true", "'n':'Tea','f':true"));
            var list = List(app.KitchenView);

            // With no answer the quantity prompt ends, and Milk stays unchosen.
            app.Answer();
            Tap(list, "Milk");
            Assert.False(app.Kitchen.Items.Single().Single(x => x.Name == "Milk").IsSelected);

            app.Answer("2");
            Tap(list, "Milk");
            // Tea needs no prompt, so it is chosen without reading input.
            Tap(list, "Tea");
            Assert.Equal(new[] { "(None): Milk (2)", "(None): Tea" }, KitchenRows(app));
            Assert.All(app.Kitchen.Items.Single(), x => Assert.True(x.IsSelected));

            // Tapping a chosen item unchooses it. The "3" is queued only afterwards, and only Qty
            // reads it, replacing Milk's "2".
            Tap(list, "Tea");
            app.Answer("3");
            ContextAction(list, "Milk", "Qty");
            Assert.Equal(new[] { "(None): Milk (3)", "(None): Tea" }, KitchenRows(app));
            Assert.False(app.Kitchen.Items.Single().Single(x => x.Name == "Tea").IsSelected);
        }
    }
}
