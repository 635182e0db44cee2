/*
 * Supplies static helpers for a phone shopping-list app. They pick a panorama background image
 * from the current theme, make sure a shopping list row exists for the date the class first
 * loaded, and build alphabetical jump-list groups of products. The grouping path starts in
 * GroupingProducts, which fills the shared DictionaryProducts field from the database. The public
 * getters then either return that field directly, or drop the products already on today's list and
 * regroup the rest in memory. Every method that opens its own ShoppingListDataContext on
 * DataBaseHelpers.Cnn skips its work when the database does not exist, returning null where it
 * returns a value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ShoppingList.Helpers;
using ShoppingListEntities;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


namespace ShoppingList.Helpers
{
    public static class ShopListHelpers
    {
        /// <summary>
        /// Captured once when the class is initialized, so every lookup and insert uses that date's
        /// short-date string even if the app stays open into a later day; the string format follows
        /// the current culture.
        /// </summary>
        static readonly DateTime ShopToday = DateTime.Now;

        /// <summary>
        /// Pairs a product id with a command name as plain strings; both fields are null in a
        /// default instance.
        /// </summary>
        public struct ProductMenuCommands
        {
            public string ProductId;
            public string CommandName;
        }

        /// <summary>
        /// DisplayState treats an exact match between the phone background brush color and this
        /// opaque white as the light theme.
        /// </summary>
        static Color lightThemeBackground = Color.FromArgb(255, 255, 255, 255);//The color for Light Theme
        static Color darkThemeBackground = Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// Holds the result of GroupingProducts and is replaced with a new dictionary on each call
        /// while the database exists; when the database is missing it keeps its previous value,
        /// which is null before the first successful build.
        /// </summary>
        static Dictionary<string, List<Product>> DictionaryProducts;
        /// <summary>
        /// Reads the PhoneBackgroundBrush resource and returns a brush over the light image only
        /// when its color equals lightThemeBackground; any other color, not just black, selects the
        /// dark image. Each call makes a new BitmapImage and ImageBrush.
        /// </summary>
        public static ImageBrush DisplayState()
        {
            var backgroundColor = Application.Current.Resources["PhoneBackgroundBrush"] as SolidColorBrush;
            if (backgroundColor.Color == lightThemeBackground)
            {
                var background = new BitmapImage(new Uri("Images/Theme/PanoramaBackgroundLight.png", UriKind.Relative));
                var imageBrush = new ImageBrush();
                imageBrush.ImageSource = background;
                return imageBrush;
            }
            else
            {
                var background = new BitmapImage(new Uri("Images/Theme/PanoramaBackgroundDark.png", UriKind.Relative));
                var imageBrush = new ImageBrush();
                imageBrush.ImageSource = background;
                return imageBrush;
            }
            
        }
        /// <summary>
        /// Inserts a ShoppingList with a fresh Guid and ShopToday's short-date string when no row
        /// has that date. SingleOrDefault throws if more than one row already has the date, so the
        /// date acts as a unique key here. SubmitChanges runs only when a row was added.
        /// </summary>
        public static void VerifyExistShopList()
        {
            using (var context = new ShoppingListDataContext(DataBaseHelpers.Cnn))
            {
                if (context.DatabaseExists())
                {
                    var shoppinglist = context.ShoppingLists.Where(x => x.ShoppingDate == ShopToday.ToShortDateString()).SingleOrDefault();
                    if (shoppinglist == null)
                    {
                        var newshoppinglist = new ShoppingListEntities.ShoppingList
                        {
                            ShoppingListId = Guid.NewGuid(),
                            ShoppingDate = ShopToday.ToShortDateString()
                        };
                        context.ShoppingLists.InsertOnSubmit(newshoppinglist);
                        context.SubmitChanges();
                    }
                }
            }
        }

        public static void CloseShopLists()
        { 
        }

        /// <summary>
        /// Returns today's list, creating it first through VerifyExistShopList, which commits
        /// through its own separate context before this context queries. If the lookup still finds
        /// nothing, the method calls itself and repeats the whole check. It returns null only when
        /// the database does not exist.
        /// </summary>
        public static ShoppingListEntities.ShoppingList getShoppingList()
        {
            using (var context = new ShoppingListDataContext(DataBaseHelpers.Cnn))
            {
                if (context.DatabaseExists())
                {
                    VerifyExistShopList();
                    var shoppinglist = context.ShoppingLists.Where(x => x.ShoppingDate == ShopToday.ToShortDateString()).SingleOrDefault();
                    if (shoppinglist == null)
                        return getShoppingList(); //Calling again for safety reasons, to verify that a shoplist was created.
                    else
                        return shoppinglist;
                }
                
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the groups and returns the shared dictionary itself rather than a copy, so a
        /// caller that edits its lists changes the stored state until the next rebuild.
        /// </summary>
        public static Dictionary<string, List<Product>> getJumpListProducts()
        {
            GroupingProducts();
            if (DictionaryProducts != null)
            {
                return DictionaryProducts;
            }
            return null;
        }

        /// <summary>
        /// Returns the same 26 groups minus the products already linked to today's shopping list.
        /// Products are gathered by walking every group of DictionaryProducts, so a product whose
        /// name fits no group is never included; the survivors are then regrouped in memory by
        /// GroupingAviableProducts. Example: if today's list holds one product starting with "m",
        /// the "m" list here omits it, while the other lists match getJumpListProducts.
        /// </summary>
        public static Dictionary<string, List<Product>> getAviableJumpListProducts()
        {
            GroupingProducts();
            if (DictionaryProducts != null)
            {
                using (var context = new ShoppingListDataContext(DataBaseHelpers.Cnn))
                {
                    if (context.DatabaseExists())
                    {
                        var shoppinglist = getShoppingList();
                        List<Product> DB_Products = new List<Product>();
                        // This query of the products attached to today's list through
                        // ShoppingListProducts is deferred, not materialized, so each Contains
                        // call below evaluates it again.
                        var productsAdded = (from x in context.ShoppingListProducts
                                            where x.ShoppingListId == shoppinglist.ShoppingListId
                                            select x.Product);
                        foreach (var mylist in DictionaryProducts)
                        {
                            
                            foreach (var product in mylist.Value)
                            {
                                
                                if (!productsAdded.Contains(product))
                                {
                                    DB_Products.Add(product);
                                    
                                }
                            }
                        }
                        return GroupingAviableProducts(DB_Products);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one query per key from "a" to "z", each matching products whose first name
        /// character equals either of two numeric character codes. Each query runs on its own
        /// ToList call, so the dictionary always gets all 26 keys, with an empty list for a key
        /// that matches nothing. A product whose first character matches no pair appears under no
        /// key.
        /// </summary>
        private static void GroupingProducts()
        {
            using (var context = new ShoppingListDataContext(DataBaseHelpers.Cnn))
            {
                if (context.DatabaseExists())
                {
                    // Creating a new dictionary before the Adds keeps Add from throwing on keys
                    // left by an earlier call.
                    DictionaryProducts = new Dictionary<string, List<Product>>();
                    var pa = context.Products.Where(x => x.Name[0] == 65 || x.Name[0] == 97);
                    var pb = context.Products.Where(x => x.Name[0] == 66 || x.Name[0] == 98);
                    var pc = context.Products.Where(x => x.Name[0] == 67 || x.Name[0] == 99);
                    var pd = context.Products.Where(x => x.Name[0] == 68 || x.Name[0] == 100);
                    var pe = context.Products.Where(x => x.Name[0] == 69 || x.Name[0] == 101);
                    var pf = context.Products.Where(x => x.Name[0] == 70 || x.Name[0] == 102);
                    var pg = context.Products.Where(x => x.Name[0] == 71 || x.Name[0] == 103);
                    var ph = context.Products.Where(x => x.Name[0] == 72 || x.Name[0] == 104);
                    var pi = context.Products.Where(x => x.Name[0] == 73 || x.Name[0] == 105);
                    var pj = context.Products.Where(x => x.Name[0] == 74 || x.Name[0] == 106);
                    var pk = context.Products.Where(x => x.Name[0] == 75 || x.Name[0] == 107);
                    var pl = context.Products.Where(x => x.Name[0] == 76 || x.Name[0] == 108);
                    var pm = context.Products.Where(x => x.Name[0] == 77 || x.Name[0] == 109);
                    var pn = context.Products.Where(x => x.Name[0] == 78 || x.Name[0] == 110);
                    var po = context.Products.Where(x => x.Name[0] == 79 || x.Name[0] == 111);
                    var pp = context.Products.Where(x => x.Name[0] == 80 || x.Name[0] == 112);
                    var pq = context.Products.Where(x => x.Name[0] == 81 || x.Name[0] == 113);
                    var pr = context.Products.Where(x => x.Name[0] == 82 || x.Name[0] == 114);
                    var ps = context.Products.Where(x => x.Name[0] == 83 || x.Name[0] == 115);
                    var pt = context.Products.Where(x => x.Name[0] == 84 || x.Name[0] == 116);
                    var pu = context.Products.Where(x => x.Name[0] == 85 || x.Name[0] == 117);
                    var pv = context.Products.Where(x => x.Name[0] == 86 || x.Name[0] == 118);
                    var pw = context.Products.Where(x => x.Name[0] == 87 || x.Name[0] == 119);
                    var px = context.Products.Where(x => x.Name[0] == 88 || x.Name[0] == 120);
                    var py = context.Products.Where(x => x.Name[0] == 89 || x.Name[0] == 121);
                    var pz = context.Products.Where(x => x.Name[0] == 90 || x.Name[0] == 122);
                    DictionaryProducts.Add("a", pa.ToList());
                    DictionaryProducts.Add("b", pb.ToList());
                    DictionaryProducts.Add("c", pc.ToList());
                    DictionaryProducts.Add("d", pd.ToList());
                    DictionaryProducts.Add("e", pe.ToList());
                    DictionaryProducts.Add("f", pf.ToList());
                    DictionaryProducts.Add("g", pg.ToList());
                    DictionaryProducts.Add("h", ph.ToList());
                    DictionaryProducts.Add("i", pi.ToList());
                    DictionaryProducts.Add("j", pj.ToList());
                    DictionaryProducts.Add("k", pk.ToList());
                    DictionaryProducts.Add("l", pl.ToList());
                    DictionaryProducts.Add("m", pm.ToList());
                    DictionaryProducts.Add("n", pn.ToList());
                    DictionaryProducts.Add("o", po.ToList());
                    DictionaryProducts.Add("p", pp.ToList());
                    DictionaryProducts.Add("q", pq.ToList());
                    DictionaryProducts.Add("r", pr.ToList());
                    DictionaryProducts.Add("s", ps.ToList());
                    DictionaryProducts.Add("t", pt.ToList());
                    DictionaryProducts.Add("u", pu.ToList());
                    DictionaryProducts.Add("v", pv.ToList());
                    DictionaryProducts.Add("w", pw.ToList());
                    DictionaryProducts.Add("x", px.ToList());
                    DictionaryProducts.Add("y", py.ToList());
                    DictionaryProducts.Add("z", pz.ToList());
                }
            }
        }

        /// <summary>
        /// Does the same grouping as GroupingProducts, but over an in-memory list using character
        /// literals, with each key taking its upper- and lower-case letter. Example: "Apple" and
        /// "avocado" both land in "a", while a name starting with "7" is dropped. All 26 keys are
        /// added even when Products is empty.
        /// </summary>
        private static Dictionary<string, List<Product>> GroupingAviableProducts(List<Product> Products)
        {
            Dictionary<string, List<Product>> AviableDictionaryProducts = new Dictionary<string, List<Product>>();
            var pa = Products.Where(x => x.Name[0] == 'A' || x.Name[0] == 'a');
            var pb = Products.Where(x => x.Name[0] == 'B' || x.Name[0] == 'b');
            var pc = Products.Where(x => x.Name[0] == 'C' || x.Name[0] == 'c');
            var pd = Products.Where(x => x.Name[0] == 'D' || x.Name[0] == 'd');
            var pe = Products.Where(x => x.Name[0] == 'E' || x.Name[0] == 'e');
            var pf = Products.Where(x => x.Name[0] == 'F' || x.Name[0] == 'f');
            var pg = Products.Where(x => x.Name[0] == 'G' || x.Name[0] == 'g');
            var ph = Products.Where(x => x.Name[0] == 'H' || x.Name[0] == 'h');
            var pi = Products.Where(x => x.Name[0] == 'I' || x.Name[0] == 'i');
            var pj = Products.Where(x => x.Name[0] == 'J' || x.Name[0] == 'j');
            var pk = Products.Where(x => x.Name[0] == 'K' || x.Name[0] == 'k');
            var pl = Products.Where(x => x.Name[0] == 'L' || x.Name[0] == 'l');
            var pm = Products.Where(x => x.Name[0] == 'M' || x.Name[0] == 'm');
            var pn = Products.Where(x => x.Name[0] == 'N' || x.Name[0] == 'n');
            var po = Products.Where(x => x.Name[0] == 'O' || x.Name[0] == 'o');
            var pp = Products.Where(x => x.Name[0] == 'P' || x.Name[0] == 'p');
            var pq = Products.Where(x => x.Name[0] == 'Q' || x.Name[0] == 'q');
            var pr = Products.Where(x => x.Name[0] == 'R' || x.Name[0] == 'r');
            var ps = Products.Where(x => x.Name[0] == 'S' || x.Name[0] == 's');
            var pt = Products.Where(x => x.Name[0] == 'T' || x.Name[0] == 't');
            var pu = Products.Where(x => x.Name[0] == 'U' || x.Name[0] == 'u');
            var pv = Products.Where(x => x.Name[0] == 'V' || x.Name[0] == 'v');
            var pw = Products.Where(x => x.Name[0] == 'W' || x.Name[0] == 'w');
            var px = Products.Where(x => x.Name[0] == 'X' || x.Name[0] == 'x');
            var py = Products.Where(x => x.Name[0] == 'Y' || x.Name[0] == 'y');
            var pz = Products.Where(x => x.Name[0] == 'Z' || x.Name[0] == 'z');

            // Each Where is lazy, so the ToList calls here run the filters, and the input list is
            // scanned once per key, 26 times in all.
            AviableDictionaryProducts.Add("a", pa.ToList());
            AviableDictionaryProducts.Add("b", pb.ToList());
            AviableDictionaryProducts.Add("c", pc.ToList());
            AviableDictionaryProducts.Add("d", pd.ToList());
            AviableDictionaryProducts.Add("e", pe.ToList());
            AviableDictionaryProducts.Add("f", pf.ToList());
            AviableDictionaryProducts.Add("g", pg.ToList());
            AviableDictionaryProducts.Add("h", ph.ToList());
            AviableDictionaryProducts.Add("i", pi.ToList());
            AviableDictionaryProducts.Add("j", pj.ToList());
            AviableDictionaryProducts.Add("k", pk.ToList());
            AviableDictionaryProducts.Add("l", pl.ToList());
            AviableDictionaryProducts.Add("m", pm.ToList());
            AviableDictionaryProducts.Add("n", pn.ToList());
            AviableDictionaryProducts.Add("o", po.ToList());
            AviableDictionaryProducts.Add("p", pp.ToList());
            AviableDictionaryProducts.Add("q", pq.ToList());
            AviableDictionaryProducts.Add("r", pr.ToList());
            AviableDictionaryProducts.Add("s", ps.ToList());
            AviableDictionaryProducts.Add("t", pt.ToList());
            AviableDictionaryProducts.Add("u", pu.ToList());
            AviableDictionaryProducts.Add("v", pv.ToList());
            AviableDictionaryProducts.Add("w", pw.ToList());
            AviableDictionaryProducts.Add("x", px.ToList());
            AviableDictionaryProducts.Add("y", py.ToList());
            AviableDictionaryProducts.Add("z", pz.ToList());

            return AviableDictionaryProducts;
        }
    }
}
