/*
 * Drives a page that shows a shopping list and can switch to a products view. When the
 * ShowAviableProducts visual state finishes animating, it sends "LoadItems" on the
 * PRODUCTITEMS_TOKEN channel, and a "newitem" message on SHOPPINGLIST_TOKEN navigates to the
 * new-item page. Each time the page is loaded it clears the shared MyShopItem. Each time it is
 * navigated to, it returns to the ShowShoppingList state and clears the selection, unless a
 * recursive back navigation is passing through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Phone.Shell;
using System.Device.Location;
using System.Windows.Navigation;
using ShoppingList.Helpers;
using ShoppingList.ViewModel;
using ShoppingList.Model;
using WindowsPhoneRecipes;

namespace ShoppingList.Views
{
  public partial class ShoppingsView : PhoneApplicationPage
  {
    #region Methods

    public ShoppingsView()
    {
      InitializeComponent();
      // Hooking Completed here means the product load request is sent only after the transition
      // into ShowAviableProducts has finished animating.
      Storyboard sb = VisualStateManagerUtils.FindStoryboard(LayoutRoot, "VisualStateGroup", "ShowAviableProducts");
      sb.Completed += new EventHandler(sb_Completed);

      // The page registers itself as the recipient; any other string sent on this token is
      // ignored.
      Messenger.Default.Register<string>(this, "SHOPPINGLIST_TOKEN", (s) =>
      {
        if (s == "newitem")
          this.NavigationService.Navigate(new Uri("/Views/NewItemShoppingProduct.xaml", UriKind.Relative));
      });

      Loaded += new RoutedEventHandler(ShoppingsView_Loaded);

    }

    void ShoppingsView_Loaded(object sender, RoutedEventArgs e)
    {
      // Clears the shared MyShopItem on every load, so no item chosen earlier is carried into this
      // visit.
      ViewModelLocator.ViewModelShoppingStatic.MyShopItem = null;
    }

    void sb_Completed(object sender, EventArgs e)
    {
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("LoadItems", "PRODUCTITEMS_TOKEN");

    }

    protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
    {
      base.OnBackKeyPress(e);

      // When there is a back entry, the default back handling is cancelled and the page navigates
      // back itself; with no back entry, the default handling runs unchanged.
      if (this.NavigationService.CanGoBack)
      {
        e.Cancel = true;

        this.NavigationService.GoBack();
      }

    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
      // During a recursive back navigation the page is only being passed through, so its visual
      // state and selection are left as they are.
      if (NonLinearNavigationService.Instance.IsRecursiveBackNavigation)
      {
        return;
      }

      VisualStateManager.GoToState(this, "ShowShoppingList", true);
      // Clearing the selection lets the same item be chosen again and raise a selection change.
      listBox1.SelectedItem = null;
    }

    #endregion
  }
}
