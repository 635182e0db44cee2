/*
 * View model for the main hub page: it builds fixed chart points and two tiles whose messages show
 * today's cost and the product count read from the local database, and it routes tile taps to
 * navigation. Both tiles share one tap command that sends a string through the MVVM Light
 * messenger with the token "NavigationRequest", so a listener elsewhere does the actual page
 * change. All of this runs in the constructor, so the database reads happen when the view model is
 * created.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using ShoppingList.Model;
using System.Linq;
using ShoppingList.Helpers;
using ShoppingListEntities;
using ShoppingListEntities.Util;
using ShoppingListEntities.Repository;

namespace ShoppingList.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        ICommand tapCommand;
        ObservableCollection<ChartValueItem> _MyValueItems;
        ObservableCollection<TileItem> _tileItems;
        /// <summary>
        /// SetupCommands must run before SetupTiles because the tiles copy tapCommand when they are
        /// built, and reversing the order would leave their TapCommand null.
        /// </summary>
        public MainViewModel()
        {
            SetupCommands();
            CalculateValueItems();
            SetupTiles();
        }

        private void SetupCommands()
        {
            // The tile's bound parameter string reaches HubTileTapAction, and with no CanExecute
            // supplied the command is always enabled.
            tapCommand = new RelayCommand<string>(HubTileTapAction);
        }

        public ObservableCollection<ChartValueItem> MyValueItems
        {
            get
            {
                return _MyValueItems;
            }
            set
            {
                _MyValueItems = value;
                RaisePropertyChanged("MyValueItems");
            }
        }

        public ObservableCollection<TileItem> tileItems
        {
            get
            {
                return _tileItems;
            }
            set
            {
                _tileItems = value;
                RaisePropertyChanged("tileItems");
            }

        }
        /// <summary>
        /// Maps a tile title to a navigation key, for example "productos" sends "products"; any
        /// other value sends nothing.
        /// </summary>
        private void HubTileTapAction(string param)
        {
            if (param == "compras")
            {
                Messenger.Default.Send<string>("shopping", "NavigationRequest");
            }
            if (param == "productos")
            {
                Messenger.Default.Send<string>("products", "NavigationRequest");
            }
            if (param == "estadisticas")
            {
                Messenger.Default.Send<string>("statistics", "NavigationRequest");
            }
        }
        /// <summary>
        /// Replaces the chart collection with seven fixed points whose dates are day/month/year
        /// strings, not DateTime values.
        /// </summary>
        private void CalculateValueItems()
        {
            MyValueItems = new ObservableCollection<ChartValueItem>();
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "26/11/2011",
                result = 300,
            });
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "27/11/2011",
                result = 600,
            });
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "29/11/2011",
                result = 345.40,
            });
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "30/11/2011",
                result = 345.40,
            });
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "1/12/2011",
                result = 100,
            });
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "2/12/2011",
                result = 1200,
            });
            MyValueItems.Add(new ChartValueItem
            {
                StringDate = "3/12/2011",
                result = 96.50,
            });
        }
        /// <summary>
        /// Builds the compras and productos tiles, which share GroupTag "TileGroup" and the same
        /// command; assigning the new collection raises change notification for tileItems.
        /// </summary>
        public void SetupTiles()
        {
            tileItems = new ObservableCollection<TileItem>();
            TileItem ti = new TileItem();
            ti.ImageUri = "/Images/shopping.jpg";
            ti.Title = "compras";
            // getCostOfDay already returns text, so a total of 12.5 yields "...: $12.5".
            string message = string.Format("Costo acumulado el dia de hoy! : ${0}", getCostOfDay());
            ti.Message = message;
            ti.GroupTag = "TileGroup";
            ti.TapCommand = tapCommand;
            TileItem ti1 = new TileItem();
            ti1.ImageUri = "/Images/products.jpg";
            ti1.Title = "productos";
            string message1 = string.Format("Total de productos dados de alta : {0}", getTotalProducts());
            ti1.Message = message1;
            ti1.GroupTag = "TileGroup";
            ti1.TapCommand = tapCommand;

            tileItems.Add(ti);
            tileItems.Add(ti1);
        }

        /// <summary>
        /// Adds up the Cost of every ProductElement linked to the current shopping list through its
        /// ShoppingListProduct rows and returns the sum as text. It returns "0" when the database
        /// does not exist, there is no current list, or no stored list has that id.
        /// </summary>
        private string getCostOfDay()
        {
            double cost = 0;
            var currentShoppingList = ShopListHelpers.getShoppingList(); 
            using (ShoppingListDataContext shopDataBase = new ShoppingListDataContext(DataBaseHelpers.Cnn))
            {
                if (shopDataBase.DatabaseExists())
                {
                    if (currentShoppingList != null)
                    {
                        // ToList loads every shopping list before the id filter runs in memory.
                        var list = shopDataBase.ShoppingLists.ToList().Where(x =>  x.ShoppingListId == currentShoppingList.ShoppingListId);
                        cost = 0;
                        foreach (var item in list)
                        {
                            double costOfItem = 0;
                            var shoppingListProducts = from x in shopDataBase.ShoppingListProducts where x.ShoppingListId == item.ShoppingListId select x;
                            foreach(ShoppingListProduct shop in shoppingListProducts)
                            {
                                // Elements must match both product id and list id, so the same
                                // product in another list is not counted; for example, two
                                // elements costing 10 and 5.5 sum to 15.5.
                                var products = from x in shopDataBase.ProductElements where x.ProductId == shop.ProductId && x.ShoppingListId == shop.ShoppingListId select x;
                                foreach(ProductElement product in products)
                                {
                                    costOfItem = costOfItem + product.Cost;
                                }
                            }
                            cost = costOfItem;
                            // Returning inside the loop means only the first list with the
                            // matching id is totalled.
                            return cost.ToString();
                        }
                    }
                }
            }
            return string.Format("0");
        }

        /// <summary>
        /// The count from DataBaseHelpers is shown as plain text in the productos tile.
        /// </summary>
        private string getTotalProducts()
        {
            return DataBaseHelpers.getTotalOfProducts().ToString();
        }
    }
}
