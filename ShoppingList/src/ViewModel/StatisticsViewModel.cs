/*
 * Builds the chart data for a spending-statistics screen from the shopping database. The
 * constructor fills three period labels, wires up the command and draws this week's chart. Setting
 * SelectedOption runs SelectStatisticsCommand, which matches the label and recomputes the chart.
 * Each calculation sets TitleChart and replaces MyValueItems with a new collection. It sums
 * ProductElement costs through each shopping list's ShoppingListProduct rows, using the single
 * data context shared by all three calculations.
 */
using System;
using System.Globalization;
using System.Linq;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using ShoppingList.Model;
using ShoppingList.Helpers;
using GalaSoft.MvvmLight.Command;

namespace ShoppingList.ViewModel
{
    public class StatisticsViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once in the constructor and reused by every calculation for the lifetime of the
        /// view model.
        /// </summary>
        ShoppingListEntities.ShoppingListDataContext dataContext;
        public StatisticsViewModel()
        {
            dataContext = new ShoppingListEntities.ShoppingListDataContext(DataBaseHelpers.Cnn);
            Options = new ObservableCollection<string>();
            // These labels must match the literals compared in SetupCommands exactly, or selecting
            // them will not change the chart.
            Options.Add("Esta semana");
            Options.Add("Este mes");
            Options.Add("Este año");
            // Must run before SelectedOption is ever assigned, because its setter calls Execute on
            // the command this creates.
            SetupCommands();
            // Shows the week chart at start while SelectedOption is still null.
            CalculateThisWeek();
        }
        private ObservableCollection<string> _Options;
        public ObservableCollection<string> Options
        {
            get
            {
                return this._Options;
            }

            set
            {
                this._Options = value;
                this.RaisePropertyChanged("Options");
            }
        }
        private string _SelectedOption;
        public string SelectedOption
        {
            get
            {
                return this._SelectedOption;
            }

            set
            {
                this._SelectedOption = value;
                this.RaisePropertyChanged("SelectedOption");
                // Every assignment recomputes the chart at once. A value that matches none of the
                // three labels, including null, leaves the chart as it was.
                SelectStatisticsCommand.Execute(SelectedOption);
            }
        }
        private string _TitleChart;
        public string TitleChart
        {
            get { return this._TitleChart; }
            set
            {
                this._TitleChart = value;
                this.RaisePropertyChanged("TitleChart");
            }
        }

        private ObservableCollection<ChartValueItem> _MyValueItems;
        public ObservableCollection<ChartValueItem> MyValueItems
        {
            get
            {
                return this._MyValueItems;
            }

            set
            {
                this._MyValueItems = value;
                this.RaisePropertyChanged("MyValueItems");
            }
        }
        public RelayCommand<string> SelectStatisticsCommand { get; set; }
        void SetupCommands()
        {
            // The three checks are independent, but the labels differ, so at most one calculation
            // runs per call.
            SelectStatisticsCommand = new RelayCommand<string>(str =>
            {
                if (str == "Esta semana")
                {
                    CalculateThisWeek();
                }
                if (str == "Este mes")
                {
                    CalculateThisMonth();
                }
                if (str == "Este año")
                {
                    CalculateThisYear();
                }
            });
        }
        /// <summary>
        /// Produces one item per shopping list dated within the current week, not one per day. Two
        /// lists on the same day give two items with the same day-name label.
        /// </summary>
        void CalculateThisWeek()
        {
            TitleChart = "Gasto cada dia de esta semana.";
            MyValueItems = new ObservableCollection<ChartValueItem>();
            var StartOfWeek = TimeHelpers.GetStartOfCurrentWeek();
            var EndOfWeek = TimeHelpers.GetEndOfCurrentWeek();
            // ToList loads every shopping list into memory so that DateTime.Parse can run on the
            // string dates. Parsing uses the current culture, and an unparsable date throws
            // FormatException.
            var shoppinglists = dataContext.ShoppingLists.ToList().Where(x=>DateTime.Parse(x.ShoppingDate) >= StartOfWeek && DateTime.Parse(x.ShoppingDate) <= EndOfWeek);
            foreach (var item in shoppinglists)
            {
                ChartValueItem val = new ChartValueItem();
                double total = 0;
                var date = DateTime.Parse(item.ShoppingDate);
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // DayOfWeek counts from Sunday as 0, matching the order of DayNames. For example,
                // a Wednesday date gives index 3 and the localized name for Wednesday.
                val.StringDate = culture.DateTimeFormat.DayNames[(int)date.DayOfWeek];
                // The list's total is built from each ShoppingListProduct row of the list, adding
                // the costs of the ProductElements with the same product and list. For example,
                // product A with elements costing 2.5 and 1.0 plus product B with 3.0 gives 6.5.
                var shops = (from x in dataContext.ShoppingListProducts
                             where x.ShoppingListId == item.ShoppingListId
                             select x);
                foreach (var shop in shops)
                {
                    var products = (from x in dataContext.ProductElements
                                 where x.ProductId == shop.ProductId && x.ShoppingListId == shop.ShoppingListId 
                                 select x);
                    foreach (var product in products)
                    {
                        total += product.Cost;
                    }
                }
                
                // A list with no product rows or elements still gets an item, with result 0.
                val.result = total;
                MyValueItems.Add(val);
            }            
        }


        /// <summary>
        /// Works like the week calculation, one item per shopping list, but over the current month.
        /// </summary>
        void CalculateThisMonth()
        {
            TitleChart = "Gasto de cada dia en este mes.";
            MyValueItems = new ObservableCollection<ChartValueItem>();
            var StartOfMonth = TimeHelpers.GetFirstDayOfMonth(DateTime.Now);
            var EndOfMonth = TimeHelpers.GetLastDayOfMonth(DateTime.Now);
            var shoppinglists = dataContext.ShoppingLists.ToList().Where(x => DateTime.Parse(x.ShoppingDate) >= StartOfMonth && DateTime.Parse(x.ShoppingDate) <= EndOfMonth);
            foreach (var item in shoppinglists)
            {
                ChartValueItem val = new ChartValueItem();
                double total = 0;
                var date = DateTime.Parse(item.ShoppingDate);
                // Labels each item with the list's date as a short date string in the current
                // culture.
                val.StringDate = date.ToShortDateString();
                var shops = (from x in dataContext.ShoppingListProducts
                             where x.ShoppingListId == item.ShoppingListId
                             select x);
                foreach (var shop in shops)
                {
                    var products = (from x in dataContext.ProductElements
                                    where x.ProductId == shop.ProductId && x.ShoppingListId == shop.ShoppingListId
                                    select x);
                    foreach (var product in products)
                    {
                        total += product.Cost;
                    }
                }
                
                val.result = total;
                MyValueItems.Add(val);
            }
        }


        /// <summary>
        /// Always produces exactly 12 items, one per calendar month, each summing all shopping
        /// lists dated in that month. Months with no lists get result 0.
        /// </summary>
        void CalculateThisYear()
        {
            TitleChart = "Gasto cada mes del año.";
            MyValueItems = new ObservableCollection<ChartValueItem>();
            for (int i = 0; i < 12; i++)
            {
                // Uses the overloads that take a month number from 1 to 12, not the DateTime
                // overloads used in CalculateThisMonth.
                var StartOfMonth = TimeHelpers.GetFirstDayOfMonth(i + 1);
                var EndOfMonth = TimeHelpers.GetLastDayOfMonth(i + 1);
                ChartValueItem val = new ChartValueItem();
                double total = 0;
                // TimeHelpers.months is indexed from 0, so index i labels month i + 1.
                val.StringDate = TimeHelpers.months[i];
                // The whole ShoppingLists table is loaded and filtered again on each of the 12
                // passes.
                var shoppinglists = dataContext.ShoppingLists.ToList().Where(x => DateTime.Parse(x.ShoppingDate) >= StartOfMonth && DateTime.Parse(x.ShoppingDate) <= EndOfMonth);
                foreach (var item in shoppinglists)
                {
                    var date = DateTime.Parse(item.ShoppingDate);
                    var shops = (from x in dataContext.ShoppingListProducts
                                 where x.ShoppingListId == item.ShoppingListId
                                 select x);
                    foreach (var shop in shops)
                    {
                        var products = (from x in dataContext.ProductElements
                                        where x.ProductId == shop.ProductId && x.ShoppingListId == shop.ShoppingListId
                                        select x);
                        foreach (var product in products)
                        {
                            total += product.Cost;
                        }
                    }
                }
                val.result = total;
                MyValueItems.Add(val);
            }
        }
    }
}
