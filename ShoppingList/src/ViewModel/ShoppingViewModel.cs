/*
 * Backs a shopping-list screen. It loads the current list's products through one LINQ to SQL data
 * context, lets the user open a product to view, add and delete its priced elements, and keeps a
 * running total. The constructor fixes the current list, builds the commands, fills
 * MyListOfShopping and subscribes to two messenger tokens. "LoadItems" on PRODUCTITEMS_TOKEN
 * builds the Products jump list after a one-second delay, and a product menu message on
 * SHOPPINGLIST_TOKEN shows that product's elements. Each change is committed with SubmitChanges
 * before the bound collections change, then CalculateCostsListElements and CalculateTotalCost
 * refresh the sums.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ShoppingList.Helpers;
using ShoppingList.Model;
using ShoppingListEntities;

#endregion

namespace ShoppingList.ViewModel
    {
    public class ShoppingViewModel : ViewModelBase
        {
        #region fields

        #region private

        /// <summary>
        /// Fixed in the constructor from ShopListHelpers.getShoppingList; every query, insert and
        /// total in this class is keyed on its ShoppingListId.
        /// </summary>
        private ShoppingListEntities.ShoppingList currentShoppingList;
        /// <summary>
        /// Static, so one value is shared by every instance; each InitItems call replaces it with a
        /// fresh result from ShopListHelpers.getAviableJumpListProducts.
        /// </summary>
        private static Dictionary<string, List<Product>> DictionaryProducts;
        /// <summary>
        /// One context serves the view model's whole lifetime, so entities loaded, inserted or
        /// deleted through it stay tracked from one command to the next.
        /// </summary>
        private ShoppingListDataContext dataContext;
        /// <summary>
        /// Written in this class only by CalculateTotalCost.
        /// </summary>
        private double _Total;
        private ShoppingListProduct _MyShopItem;
        private ObservableCollection<ShoppingListProduct> _MyListofShopping;
        private ObservableCollection<ProductElement> _ProductElements;
        /// <summary>
        /// Blank element that the add form edits; AddProductCommand inserts it and then swaps in a
        /// new one so the inserted entity is not edited or queued again.
        /// </summary>
        private ProductElement _CurrentProductElement;
        /// <summary>
        /// Product currently shown; its CurrentProduct.ProductId selects the elements loaded by
        /// gotoProductCommand and ShowNewProductCommand and the rows written by AddProductCommand.
        /// </summary>
        private ProductJumpListItem _ProductItem;
        private ObservableCollection<ProductJumpListItem> _Products;
        private bool _canShowProducts;
        /// <summary>
        /// AmountElement and CostElement hold the sums of Amount and Cost over ProductElements and
        /// are recomputed by CalculateCostsListElements.
        /// </summary>
        private double _AmountElement;
        private double _CostElement;

        #endregion

        #endregion

        #region ctor

        public ShoppingViewModel()
            {
            this.dataContext = new ShoppingListDataContext( DataBaseHelpers.Cnn );
            currentShoppingList = ShopListHelpers.getShoppingList();
            SetupCommands();
            this.canShowProducts = true;
            // Selects the product collection of the current list. SingleOrDefault below runs the
            // query, and the ObservableCollection copies the items, so removing from the bound
            // list does not touch the entity set.
            var MyList = from x in dataContext.ShoppingLists
                         where x.ShoppingListId == currentShoppingList.ShoppingListId
                         select x.ShoppingListProducts;
            this.MyListOfShopping = new ObservableCollection<ShoppingListProduct>( MyList.SingleOrDefault() );
            // Each "LoadItems" message starts its own timer, which calls InitItems on the
            // dispatcher thread one second later and stops itself after that first tick; any other
            // string is ignored.
            Messenger.Default.Register<string>( this, "PRODUCTITEMS_TOKEN", ( string param ) =>
                {
                if ( param == "LoadItems" )
                    {
                        var tmr = new DispatcherTimer
                        {
                            Interval = TimeSpan.FromSeconds( 1 )
                        };
                        tmr.Tick += ( s, e ) =>
                            {
                            this.InitItems();
                            tmr.Stop();
                            };
                        tmr.Start();
                    }
                } );
            // Selects the jump-list entry whose ProductId matches the message and shows its
            // elements. Products must already be filled by InitItems, and an unmatched id leaves
            // ProductItem null.
            Messenger.Default.Register<ShopListHelpers.ProductMenuCommands>( this, "SHOPPINGLIST_TOKEN", ( ShopListHelpers.ProductMenuCommands param ) =>
                {
                this.ProductItem = Products.Where( x => x.ProductId == param.ProductId ).FirstOrDefault();
                this.ShowNewProductCommand.Execute( null );
                Messenger.Default.Send( "newitem", "SHOPPINGLIST_TOKEN" );
                } );
            // Computed once here so the total is shown before any command runs.
            CalculateTotalCost();
            }

        #endregion

        #region properties

        #region public

        /// <summary>
        /// Every property setter in this class raises PropertyChanged on each assignment, even when
        /// the value is unchanged.
        /// </summary>
        public double Total
            {
            get
                {
                return _Total;
                }
            set
                {
                _Total = value;
                this.RaisePropertyChanged( "Total" );
                }
            }

        public ShoppingListProduct MyShopItem
            {
            get
                {
                return _MyShopItem;
                }
            set
                {
                _MyShopItem = value;
                this.RaisePropertyChanged( "MyShopItem" );
                }
            }

        /// <summary>
        /// Bound list of the current list's products; the add and delete commands change it only
        /// after their database changes are committed.
        /// </summary>
        public ObservableCollection<ShoppingListProduct> MyListOfShopping
            {
            get
                {
                return _MyListofShopping;
                }
            set
                {
                _MyListofShopping = value;
                this.RaisePropertyChanged( "MyListOfShopping" );
                }
            }

        public ObservableCollection<ProductElement> ProductElements
            {
            get
                {
                return _ProductElements;
                }
            set
                {
                _ProductElements = value;
                this.RaisePropertyChanged( "ProductElements" );
                }
            }

        public ProductElement CurrentProductElement
            {
            get
                {
                return _CurrentProductElement;
                }
            set
                {
                _CurrentProductElement = value;
                this.RaisePropertyChanged( "CurrentProductElement" );
                }
            }

        public ProductJumpListItem ProductItem
            {
            get
                {
                return _ProductItem;
                }
            set
                {

                _ProductItem = value;
                this.RaisePropertyChanged( "ProductItem" );
                }
            }

        public ObservableCollection<ProductJumpListItem> Products
            {
            get
                {
                return _Products;
                }
            set
                {
                _Products = value;
                this.RaisePropertyChanged( "Products" );
                }
            }

        /// <summary>
        /// Starts true in the constructor; ShowAviableProducts is the only code here that sets it
        /// to false.
        /// </summary>
        public bool canShowProducts
            {
            get
                {
                return _canShowProducts;
                }
            set
                {
                _canShowProducts = value;
                this.RaisePropertyChanged( "canShowProducts" );
                }
            }

        public double AmountElement
            {
            get
                {
                return _AmountElement;
                }
            set
                {
                _AmountElement = value;
                this.RaisePropertyChanged( "AmountElement" );
                }
            }

        public double CostElement
            {
            get
                {
                return _CostElement;
                }
            set
                {
                _CostElement = value;
                this.RaisePropertyChanged( "CostElement" );
                }
            }
        #endregion

        #endregion

        #region commands

        public RelayCommand ShowAviableProducts { get; set; }

        public RelayCommand SetupAviableProductsCommand { get; set; }

        public RelayCommand ShowNewProductCommand { get; set; }

        public RelayCommand NewElementCommand { get; set; }

        /// <summary>
        /// Typed commands receive the bound item as their parameter; the delete commands cast it
        /// with as, so an object of another type arrives as null.
        /// </summary>
        public RelayCommand<ShoppingListProduct> gotoProductCommand { get; set; }

        public RelayCommand AddProductCommand { get; set; }

        public RelayCommand<object> DeleteMyListProductCommand { get; set; }

        public RelayCommand<object> DeleteElementProductCommand { get; set; }

        #endregion

        #region setup command

        private void SetupCommands()
            {
            NewElementCommand = new RelayCommand( () =>
            {
            this.CurrentProductElement = new ProductElement();
            } );

            DeleteElementProductCommand = new RelayCommand<object>( obj =>
            {
            // Nothing is deleted unless the user picks OK. The database delete is committed first,
            // then the element leaves the bound list and both sums and the total are recomputed.
            MessageBoxResult result = MessageBox.Show( "Realmente deseas eliminar este elemento?", "ADVERTENCIA", MessageBoxButton.OKCancel );
            if ( result == MessageBoxResult.OK )
                {
                ProductElement currentElement = obj as ProductElement;
                dataContext.ProductElements.DeleteOnSubmit( currentElement );
                dataContext.SubmitChanges();
                this.ProductElements.Remove( currentElement );
                CalculateCostsListElements();
                CalculateTotalCost();
                }
            } );

            DeleteMyListProductCommand = new RelayCommand<object>( obj =>
            {
            ShoppingListEntities.ShoppingListProduct shopProd = obj as ShoppingListEntities.ShoppingListProduct;
            // The product's elements and its ShoppingListProduct row are queued together and
            // committed by one SubmitChanges, so the elements go with the row that owns them.
            MessageBoxResult result = MessageBox.Show( "Realmente quieres eliminar este Producto? Se eliminarán todos los elementos agregados a este.", "ADVERTENCIA", MessageBoxButton.OKCancel );
            if ( result == MessageBoxResult.OK )
                {
                IQueryable<ProductElement> query =
                    from x in dataContext.ProductElements
                    where x.ProductId == shopProd.ProductId && x.ShoppingListId == shopProd.ShoppingListId
                    select x;
                dataContext.ProductElements.DeleteAllOnSubmit( query );
                dataContext.ShoppingListProducts.DeleteOnSubmit( shopProd );
                dataContext.SubmitChanges();
                this.MyListOfShopping.Remove( shopProd );
                CalculateTotalCost();
                }
            } );

            // Runs only when MyShopItem is set, but takes the product from the command parameter.
            // It rebuilds ProductElements from the database for that product in the current list,
            // refreshes the sums and sends "newitem"; the total is recomputed whether or not the
            // guard passed.
            gotoProductCommand = new RelayCommand<ShoppingListProduct>( obj =>
        {
            if ( this.MyShopItem != null )
                {
                this.ProductItem = new ProductJumpListItem();
            this.ProductItem.CurrentProduct = obj.Product;
                this.ProductElements = new ObservableCollection<ProductElement>();
                this.CurrentProductElement = new ProductElement();

                IQueryable<ProductElement> query =
                    from x in dataContext.ProductElements
                    where x.ShoppingListId == this.currentShoppingList.ShoppingListId && x.ProductId == this.ProductItem.CurrentProduct.ProductId
                    select x;

                foreach ( ProductElement item in query )
                    {
                    this.ProductElements.Add( item );
                    }
                CalculateCostsListElements();

            Messenger.Default.Send( "newitem", "SHOPPINGLIST_TOKEN" );
            }
            CalculateTotalCost();
        } );

            AddProductCommand = new RelayCommand( () =>
        {
            // Without a shown product and an element to add, validation and inserts are skipped,
            // yet the sums and total below are still recomputed.
            if ( ProductItem != null && CurrentProductElement != null )
                {
                // Checks run in order, and each failure shows a message and returns before any
                // database work: the Cost format first, then Amount as a whole number, then both
                // above zero.
                if ( !StringHelpers.OnlyNumbersWithOneDecimal( CurrentProductElement.Cost ) )
                    {
                    MessageBox.Show( "El campo Costo debe tener numeros validos ejemplo: 234 ó 234.1" );
                    return;
                    }
                if ( !StringHelpers.OnlyNumbersWithOutDecimals( CurrentProductElement.Amount ) )
                    {
                    MessageBox.Show( "El campo Cantidad debe tener numeros enteros validos ejemplo: 234" );
                    return;
                    }
                if ( CurrentProductElement.Amount <= 0 || CurrentProductElement.Cost <= 0 )
                    {
                    MessageBox.Show( "La cantidad o el costo deben ser mayor a cero." );
                    return;
                    }
                // Finds the row that links this product to the current list. When there is none,
                // one is inserted and committed first so the element below has a list product to
                // belong to, and the new row joins MyListOfShopping.
                ShoppingListProduct shop = dataContext.ShoppingListProducts.Where( x => x.ShoppingListId == this.currentShoppingList.ShoppingListId && x.ProductId == ProductItem.CurrentProduct.ProductId ).SingleOrDefault();

                if ( shop == null )
                    {
                    ShoppingListProduct s = new ShoppingListProduct();
                    s.ShoppingListId = currentShoppingList.ShoppingListId;
                    s.ProductId = this.ProductItem.CurrentProduct.ProductId;
                    ShoppingListEntities.ShoppingList sl = dataContext.ShoppingLists.Where( x => x.ShoppingListId == this.currentShoppingList.ShoppingListId ).SingleOrDefault();
                    var MyListOfShop = sl.ShoppingListProducts.ToList();
                    dataContext.ShoppingListProducts.InsertOnSubmit( s );
                    dataContext.SubmitChanges();
                    this.MyListOfShopping.Add( s );
                    }
                    // The element takes the shown product's id and the current list's id before it
                    // is inserted. It is then added to the bound list and replaced by a blank one
                    // for the next entry.
                    CurrentProductElement.ProductId = this.ProductItem.CurrentProduct.ProductId;

                    CurrentProductElement.ShoppingListId = currentShoppingList.ShoppingListId;
                    dataContext.ProductElements.InsertOnSubmit( CurrentProductElement );
                    dataContext.SubmitChanges();
                    this.ProductElements.Add( CurrentProductElement );
                    this.CurrentProductElement = new ProductElement();
                }
                CalculateCostsListElements();
                CalculateTotalCost();
        } );

            // Reloads the elements of ProductItem's product in the current list into fresh
            // collections. A NullReferenceException raised while the deferred query is enumerated
            // is swallowed, leaving ProductElements empty or partly filled. The per-product sums
            // are not recomputed here.
            ShowNewProductCommand = new RelayCommand( () =>
        {
            this.ProductElements = new ObservableCollection<ProductElement>();
            this.CurrentProductElement = new ProductElement();

            IQueryable<ProductElement> query =
                from x in dataContext.ProductElements
                where x.ShoppingListId == this.currentShoppingList.ShoppingListId && x.ProductId == this.ProductItem.CurrentProduct.ProductId
                select x;
            try
                {
                foreach ( ProductElement item in query )
                    {
                    this.ProductElements.Add( item );
                    }
                }
            catch ( NullReferenceException )
                {

                }
            Messenger.Default.Send( "newitem", "SHOPPINGLIST_TOKEN" );
            } );

            // Both commands go through DispatchService: this one clears canShowProducts, and the
            // next one rebuilds the jump list with InitItems.
            ShowAviableProducts = new RelayCommand( () =>
        {
            DispatchService.Dispatch( () =>
                {
                this.canShowProducts = false;
                } );
        } );

            SetupAviableProductsCommand = new RelayCommand( () =>
            {
            DispatchService.Dispatch( () =>
                {
                InitItems();
                } );
            } );

            }

            #endregion

            #region methods

        #region public

        /// <summary>
        /// Sums Cost over every ProductElement of every ShoppingListProduct in the current list,
        /// with one element query per list product; Amount does not weight the sum. Example:
        /// elements costing 10 and 4.5 under one product and 3 under another give a Total of 17.5.
        /// </summary>
        public void CalculateTotalCost()
            {
            // ToList loads every list into memory, so IsCurrentShoppingList runs as a plain delegate rather than
            // being translated to SQL.
            var shoppingListsForCalculate = this.dataContext.ShoppingLists.ToList().Where( IsCurrentShoppingList );
            // Reset first, so a list with no products or elements shows 0 instead of an earlier
            // value.
            this.Total = 0;

            foreach ( var item in shoppingListsForCalculate )
                {
                double currentTotalElements = 0;
                IQueryable<ShoppingListProduct> queryshop =
                    from x in this.dataContext.ShoppingListProducts
                    where x.ShoppingListId == item.ShoppingListId
                    select x;

                foreach ( var shop in queryshop )
                    {
                    IQueryable<ProductElement> query =
                    from x in this.dataContext.ProductElements
                    where x.ProductId == shop.ProductId && x.ShoppingListId == shop.ShoppingListId
                    select x;
                    foreach ( ProductElement we in query )
                        {
                        currentTotalElements += we.Cost;
                        }
                    }

                // Only one list passes IsCurrentShoppingList, so this assignment happens at most once.
                this.Total = currentTotalElements;
                }
            }

        #endregion

        #region private

        /// <summary>
        /// Predicate for CalculateTotalCost; it compares ids, so any loaded entity of the current
        /// list matches, not only the same instance.
        /// </summary>
        private bool IsCurrentShoppingList( ShoppingListEntities.ShoppingList x )
            {
            return x.ShoppingListId == this.currentShoppingList.ShoppingListId;
            }

        /// <summary>
        /// Recomputes the shown product's sums from zero, and each += goes through a setter, so
        /// bindings see every partial sum. Example: elements (Amount 2, Cost 10) and (Amount 1,
        /// Cost 4.5) give AmountElement 3 and CostElement 14.5. ProductElements must be set before
        /// this runs.
        /// </summary>
        private void CalculateCostsListElements()
            {
            AmountElement = 0;
            CostElement = 0;
            foreach ( ProductElement item in ProductElements )
                {
                AmountElement += item.Amount;
                CostElement += item.Cost;
                }
            }
        /// <summary>
        /// Rebuilds Products as a flat jump list: for each key with products, a header item
        /// numbered 1, then one item per product numbered from 2. Example: key "A" with two
        /// products yields header (1, "A"), item (2, "A") and item (3, "A"). A key with an empty
        /// list adds nothing.
        /// </summary>
        public void InitItems()
            {
            bool isfirst = false;
            Products = new ObservableCollection<ProductJumpListItem>();
            DictionaryProducts = ShopListHelpers.getAviableJumpListProducts();
            int keyI = 0;
            foreach ( KeyValuePair<string, List<Product>> item in DictionaryProducts )
                {
                // keyI restarts at 1 for each key, which both flags that the header is still due
                // and starts the numbering.
                keyI = 1;
                foreach ( Product items in item.Value )
                    {
                    if ( keyI == 1 )
                        {
                        isfirst = true;
                        }
                    if ( isfirst )
                        {
                        Products.Add( new ProductJumpListItem( keyI, item.Key )
                        {
                            IsEnabled = true,
                            IsHeader = true
                        } );
                        isfirst = false;
                        }
                    keyI++;
                    ProductJumpListItem pro = new ProductJumpListItem( keyI, item.Key ) { CurrentProduct = items };
                    // Stored as the string form of the product id; the SHOPPINGLIST_TOKEN handler
                    // matches incoming messages against this value.
                    pro.ProductId = items.ProductId.ToString();
                    Products.Add( pro );
                    }
                isfirst = true;
                }
            }

        #endregion

        #endregion
        }
    }
