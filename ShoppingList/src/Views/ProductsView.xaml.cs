/*
 * Product page code-behind that keeps the product-name binding current as the user types and
 * toggles the add, save and cancel buttons around the text box's focus. Messages on
 * "PRODUCTANIMATIONS_TOKEN" switch between visual states.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight;

namespace ShoppingList.Views
{
    public partial class ProductsView : PhoneApplicationPage
    {
        public ProductsView()
        {
            InitializeComponent();
            Loaded += ProductsView_Loaded;
            this.TxtProductName.TextChanged += new TextChangedEventHandler(TxtProductName_TextChanged);
            this.TxtProductName.GotFocus += new RoutedEventHandler(TxtProductName_GotFocus);
            this.TxtProductName.LostFocus += new RoutedEventHandler(TxtProductName_LostFocus);

            Messenger.Default.Register(this, "PRODUCTANIMATIONS_TOKEN", new Action<string> (s =>
            {
                // Only "ShowProducts" and "ShowNewProduct" map to states of the same name, each
                // with an animated transition; other strings are ignored.
                if (s=="ShowProducts")
                {
                    VisualStateManager.GoToState(this, "ShowProducts", true);
                }
                if (s=="ShowNewProduct")
                {
                    VisualStateManager.GoToState(this,"ShowNewProduct", true);
                }
            }));
        }

        private void TxtProductName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the text box enables save and cancel but keeps add disabled.
            this.btnBarAddButton.IsEnabled = false;
            this.BtnSaveButton.IsEnabled = true;
            this.BtnBarCancelButton.IsEnabled = true;
        }

        private void TxtProductName_GotFocus(object sender, RoutedEventArgs e)
        {
            // All three buttons stay disabled while the text box has focus.
            this.btnBarAddButton.IsEnabled = false;
            this.BtnSaveButton.IsEnabled = false;
            this.BtnBarCancelButton.IsEnabled = false;

        }

        private void TxtProductName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var s = sender as TextBox;
            var b = s.GetBindingExpression(TextBox.TextProperty);
            // Pushes the text into the bound source on every change instead of waiting for focus
            // to leave, so the view model sees each keystroke.
            b.UpdateSource();
        } 

        #region Methods

        private void ProductsView_Loaded(object sender, RoutedEventArgs e)
        {
        }



        #endregion
    }
}
