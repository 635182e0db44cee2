/*
 * Root view model that holds the shell's pages: a kitchen list and a shopping view. Both pages
 * share one navigation controller and one item manager. Each page gets its own
 * ConnectivityStateViewModel, but both of these are built over the same CommsClient.
 */
using System.Collections.Generic;
using Acr.UserDialogs;
using ShoppingList.Domain;
using ShoppingList.Presentation.Framework;
using ShoppingList.Services.Comms;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Pages
{
    public class ShellViewModel : ViewModel
    {
        private readonly IViewManager viewManager;

        public List<ViewModel> Pages { get; } = new List<ViewModel>();

        public ShellViewModel(IViewManager viewManager, INavigationController navigationController, ShoppingItemManager shoppingItemManager, CommsClient commsClient)
        {
            this.viewManager = viewManager;
            // Pages keeps insertion order, so the kitchen list comes before the shopping view.
            Pages.Add(new KitchenListViewModel(navigationController, shoppingItemManager, new ConnectivityStateViewModel(commsClient)));
            Pages.Add(new ShoppingViewModel(navigationController, shoppingItemManager, new ConnectivityStateViewModel(commsClient)));
        }
    }
}
