using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using ViewModelLocator = ShoppingList.ViewModel.ViewModelLocator;

namespace ShoppingList
{
     public partial class NewItemShoppingProduct : PhoneApplicationPage
    {
        public NewItemShoppingProduct()
        {
            InitializeComponent();
            
            // Clearing on focus lets the user type a new value straight away instead of editing
            // the one already shown.
            TxtAmount.GotFocus += (s, e) => { TxtAmount.Text = string.Empty; };
            TxtCuantity.GotFocus += (s, e) => { TxtCuantity.Text = string.Empty; };
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            base.OnBackKeyPress(e);

            if (NavigationService.CanGoBack)
            {
                // clean up before actually going back and set event handled to true so as to not process the backbutton press
                ViewModelLocator.ViewModelShoppingStatic.InitItems();
                //Allow to show products in the pivot items
                ViewModelLocator.ViewModelShoppingStatic.canShowProducts = true;
                ViewModelLocator.ViewModelShoppingStatic.MyShopItem = null;
                // Cancelling the default back handling keeps navigation to the single GoBack call
                // below, which runs only after the shared view model has been reset.
                e.Cancel = true;
                NavigationService.GoBack();
            }
        }
    }
}
