/*
 * Main panorama page that routes navigation requests sent over the MVVM Light messenger, offers to
 * create the database on first run, and refreshes statistics and tiles when shown. The constructor
 * wires the messenger, the about button and the Loaded handler, and the database prompt runs
 * during construction, before the page loads.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using ShoppingList.Helpers;
using ShoppingList.ViewModel;


namespace ShoppingList
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            MessageBoxResult dialogResult;
            InitializeComponent();

            // Each "NavigationRequest" message names a target view, and an unmatched string does
            // nothing.
            Messenger.Default.Register<string>(this, "NavigationRequest", s =>
                {
                    if (s == "shopping")
                    {

                        NavigationService.Navigate(new Uri("/Views/ShoppingsView.xaml", UriKind.Relative));
                        // Any existing shopping view model is cleared and then rebuilt, so each
                        // trip to the view gets a fresh instance.
                        if (ViewModelLocator.ViewModelShoppingStatic != null)
                        {
                            ViewModelLocator.ClearViewModelShopping();
                        }
                        ViewModelLocator.CreateViewModelShopping();                      
                    }
                    if (s == "products")
                    {
                        
                        NavigationService.Navigate(new Uri("/Views/ProductsView.xaml", UriKind.Relative));
                        if (ViewModelLocator.ViewModelProductsStatic != null)
                        {
                            ViewModelLocator.ClearViewModelProducts();
                        }
                        ViewModelLocator.CreateViewModelProducts();                        
                    }
                    // Unlike the other two targets, no view model is cleared or created here.
                    if (s=="statistics")
                    {
                        NavigationService.Navigate(new Uri("/Views/StatisticsView.xaml", UriKind.Relative));
                    }
                });

            btnAbout.Click += new RoutedEventHandler(btnAbout_Click);

            if (DataBaseHelpers.VerifyExistDataBase() == false)
            {
                dialogResult = MessageBox.Show("Esta es la primera vez que se ejecuta Shopping Analytics presione aceptar para crear la información necesaria");
                // Setup runs only when the dialog returns OK; any other result skips it, and the
                // check repeats the next time the page is constructed.
                if (dialogResult == MessageBoxResult.OK)
                {
                    DataBaseHelpers.SetupDataBase();
                    ShopListHelpers.VerifyExistShopList();
                }
            }

            


            Loaded += MainPage_Loaded;




        }

        #region Methods


        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The panorama background comes from the helper once the page has loaded.
            this.panorama.Background = ShopListHelpers.DisplayState();
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            // Opens the marketplace review screen; any failure to launch it is ignored.
            try
            {
                MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
                marketplaceReviewTask.Show();
            }

            catch (Exception)
            {
            	
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                // Removing the previous journal entry means back from here does not return to the
                // page that navigated here; errors from this call are ignored.
                NavigationService.RemoveBackEntry();
            }
            catch (Exception)
            {              
            }
            // When a statistics view model exists, its command is re-run with the "Esta semana"
            // argument and tile setup is queued through the dispatcher.
            if (ViewModelLocator.ViewModelStatisticsStatic != null)
            {
                 ViewModelLocator.ViewModelStatisticsStatic.SelectStatisticsCommand.Execute("Esta semana");

                DispatchService.Dispatch(() =>
                {
                    ViewModelLocator.MainStatic.SetupTiles();
                });
            }
        }

        /// <summary>
        /// Leaves e.Cancel unset, so the back key keeps its default behaviour.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
        }

        #endregion


    }




}
