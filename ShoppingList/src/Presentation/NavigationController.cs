/*
 * Turns item-editing and prompting requests into UI actions on a tabbed page. Regular items open
 * an edit page that the view manager builds for an EditItemViewModel. That page is pushed onto the
 * current tab's navigation stack when the tab is a NavigationPage, and shown modally otherwise.
 * One-off items are edited through a single text prompt instead of a page, and a confirmed name is
 * saved straight through the ShoppingItemManager. The quantity and aisle prompts return the
 * entered text, or null when cancelled.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using ShoppingList.Domain;
using ShoppingList.Presentation.Framework;
using ShoppingList.Presentation.Pages;
using Xamarin.Forms;

namespace ShoppingList.Presentation
{
    public class NavigationController : INavigationController
    {
        private readonly TabbedPage page;
        private readonly IViewManager viewManager;
        private readonly ShoppingItemManager shoppingItemManager;

        public NavigationController(TabbedPage page, IViewManager viewManager, ShoppingItemManager shoppingItemManager)
        {
            this.page = page;
            this.viewManager = viewManager;
            this.shoppingItemManager = shoppingItemManager;
        }

        public void EditShoppingItem(ShoppingItem item)
        {
            // One-off items have only a name to edit, so they get the prompt instead of the full
            // edit page, the same path EditOneOffShoppingItem takes.
            if (item.IsOneOffItem)
            {
                CreateOrEditOneOffShoppingItem(item, create: false);
            }
            else
            {
                Push(new EditItemViewModel(this, shoppingItemManager, item));
            }
        }

        public void CreateShoppingItem(string name = null)
        {
            Push(new EditItemViewModel(
                this,
                shoppingItemManager,
                ShoppingItem.Create(name)));
        }

        public void EditOneOffShoppingItem(ShoppingItem item)
        {
            CreateOrEditOneOffShoppingItem(item, create: false);
        }

        public void CreateOneOffShoppingItem(string name = null)
        {
            // The new item exists only in memory until the prompt is confirmed, so cancelling
            // discards it without anything being saved.
            CreateOrEditOneOffShoppingItem(ShoppingItem.CreateOneOff(name), create: true);
        }

        private async void CreateOrEditOneOffShoppingItem(ShoppingItem item, bool create)
        {
            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                Title = create ? "New One-Off Item" : "Edit One-Off Item",
                Text = item.Name,
                OkText = create ? "Create" : "Edit",
                CancelText = "Cancel",
            });
            if (result.Ok)
            {
                // The item returned by SetName is the one handed to the manager, carrying the
                // prompt text as its name.
                var newItem = item.SetName(result.Text);
                shoppingItemManager.SaveShoppingItem(newItem);
            }
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return page.DisplayAlert(title, message, accept, cancel);
        }

        private async void Push(object viewModel)
        {
            // The cast requires every view model pushed here to map to a Page, not to a
            // ContentView.
            var view = (Page)viewManager.CreateAndBindViewForModelIfNecessary(viewModel);

            // Because the use of tabs on iOS and Android is different (on Android they are at the
            // bottom as icons without labels, on iOS they are on top as labels with no icons), we
            // need to include the stack navigation within the tabs themselves instead of allowing
            // the whole tab control to do the stack navigation for us.
            var navigationPage = page.CurrentPage as NavigationPage;
            if (navigationPage != null)
            {
                await navigationPage.Navigation.PushAsync(view);
            }
            else
            {
                // When the selected tab is not a NavigationPage there is no stack within the tab
                // to push onto, so the page is shown modally over the tabs.
                await page.Navigation.PushModalAsync(view);
            }
        }

        public async Task<string> PromptForQuantity()
        {
            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                IsCancellable = true,
                Title = "Quantity",
            });
            // A confirmed prompt with null text yields an empty string, so callers can tell a
            // confirmed empty entry ("") apart from a cancel (null).
            return result.Ok ? result.Text ?? string.Empty : null;
        }

        public async Task<string> PromptForAisle(ShoppingItem item)
        {
            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                IsCancellable = true,
                Title = string.Format("What aisle is {0} in?", item.Name),
            });
            // Unlike PromptForQuantity, confirmed null text is passed through as null, so it looks
            // the same as a cancel to the caller.
            return result.Ok ? result.Text : null;
        }
    }
}
