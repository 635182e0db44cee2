/*
 * Backs a product screen with a grouped product list, the product being created or edited, its
 * picture, and two flags that switch the screen between browsing and editing.
 * ShowNewProductCommand or UpdateProductCommand (the latter also reached through a Messenger
 * message) loads ProductItem and Img and sets isNew. SaveProductCommand then checks the name and
 * either inserts a new Product or copies the edits onto the one the data context tracks. It then
 * submits the context and rebuilds Products through SetupCollections and InitItems. The gallery
 * and camera tasks share one path: each Completed handler decodes the chosen photo into Img, which
 * a save writes out through DataBaseHelpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Coding4Fun.Phone.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Phone.Tasks;
using ShoppingList.Helpers;
using ShoppingList.Model;
using ShoppingListEntities;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;

namespace ShoppingList.ViewModel
{
    /// <summary>
    /// View model that owns one data context for its lifetime; every insert, delete and edit made
    /// here goes through that context and is written only when SubmitChanges runs.
    /// </summary>
    public class ProductsViewModel : ViewModelBase
    {
        #region "Fields and constructor"
        /// <summary>
        /// Created once in the constructor and subscribed to PhotoChooser_Completed there, so every
        /// gallery pick, from either ShowGalleryCommand or the image prompt, ends up in Img.
        /// </summary>
        private PhotoChooserTask PhotoChooser;
        /// <summary>
        /// Created once in the constructor; its Completed event goes to CameraChooser_Completed,
        /// which fills Img the same way as a gallery pick.
        /// </summary>
        private CameraCaptureTask CameraChooser;
        static Boolean swap;

        //Declaring datacontext
        private ShoppingListDataContext dataContext;

        /// <summary>
        /// Products grouped by a letter key, each key holding its own list; InitItems turns this
        /// into the flat list shown in Products.
        /// </summary>
        private Dictionary<string, List<Product>> DictionaryProducts;

        /// <summary>
        /// Picks the branch in SaveProductCommand: true inserts a new row, false updates the row
        /// with the same ProductId. ShowNewProductCommand sets it to true and UpdateProductCommand
        /// sets it to false.
        /// </summary>
        private bool isNew;

        public ProductsViewModel()
        {
            // One context is kept for the whole view model, so entities loaded or inserted later
            // stay tracked by it between commands.
            dataContext = new ShoppingListDataContext(DataBaseHelpers.Cnn);

            // Starts in browse mode: the normal buttons are enabled and Save/Cancel are disabled
            // until an edit begins.
            this.canUseButtons = true;
            this.canSaveCancelButtons = false;

            // Commands are built before the chooser tasks exist, but their lambdas only touch
            // PhotoChooser and CameraChooser when run, so the order is harmless.
            this.SetupCommands();

            this.PhotoChooser = new PhotoChooserTask();
            this.CameraChooser = new CameraCaptureTask();
            // Both handlers only replace Img when a photo stream was returned, so cancelling a
            // chooser leaves the current picture as it was.
            PhotoChooser.Completed += new EventHandler<PhotoResult>(PhotoChooser_Completed);
            CameraChooser.Completed += new EventHandler<PhotoResult>(CameraChooser_Completed);
            // Fills Products before any message can arrive, because the handler registered below
            // looks items up in that list.
            this.SetupCollections();

            /// Message to change the SelectedItem in productView from the tombstone
            Messenger.Default.Register<ShopListHelpers.ProductMenuCommands>(this, "PRODUCTCOMMANDS_TOKEN", param =>
            {
                // Matches the item by comparing the message's ProductId with the string ProductId
                // that InitItems copied from each product's Guid.
                ProductJumpListItem x = (from xx in this.Products
                                         where xx.ProductId == param.ProductId
                                         select xx).FirstOrDefault();

                // Loads the stored picture first, and UpdateProductCommand then loads it again
                // from the same ImageUri.
                Img = DataBaseHelpers.LoadImage(x.CurrentProduct.ImageUri);
                // Reuses the normal edit path, so a message puts the screen into edit mode for
                // that product and sends the animation message too.
                this.UpdateProductCommand.Execute(x);
            });
        }
        #endregion

        #region "Properties"
        //ListBox of the View
        private ObservableCollection<ProductJumpListItem> _Products;
        /// <summary>
        /// The setter raises PropertyChanged, so SetupCollections and InitItems replacing the whole
        /// collection rebinds the list in the view.
        /// </summary>
        public ObservableCollection<ProductJumpListItem> Products
        {
            get
            {
                return _Products;
            }
            set
            {
                this._Products = value;
                RaisePropertyChanged("Products");
            }
        }

        //Is the editing/new instance in the view
        private ProductJumpListItem _ProductItem;
        /// <summary>
        /// The item the edit form binds to; its CurrentProduct is what SaveProductCommand
        /// validates, inserts or copies from.
        /// </summary>
        public ProductJumpListItem ProductItem
        {
            get
            {
                return this._ProductItem;
            }
            set
            {
                this._ProductItem = value;
                RaisePropertyChanged("ProductItem");
            }
        }

        //Image in the view
        private BitmapImage _Img;
        /// <summary>
        /// Set by the chooser handlers and by LoadImage when an edit starts, and cleared for a new
        /// product; a save writes it out with SaveImage.
        /// </summary>
        public BitmapImage Img
        {
            get
            {
                return _Img;
            }
            set
            {
                this._Img = value;
                RaisePropertyChanged("Img");
            }
        }

        //UseUIControl
        private bool _canUseButtons;
        /// <summary>
        /// True while browsing; every command that opens the form sets it to false, and Save and
        /// Cancel set it back to true.
        /// </summary>
        public bool canUseButtons
        {
            get
            {
                return _canUseButtons;
            }
            set
            {
                this._canUseButtons = value;
                RaisePropertyChanged("canUseButtons");
            }
        }

        //UseUIControl
        private bool _canSaveCancelbuttons;
        /// <summary>
        /// The reverse of canUseButtons in every command except DisableButtons, which turns both
        /// off.
        /// </summary>
        public bool canSaveCancelButtons
        {
            get
            {
                return _canSaveCancelbuttons;
            }
            set
            {
                this._canSaveCancelbuttons = value;
                RaisePropertyChanged("canSaveCancelButtons");
            }
        }

        //bool for ValidFields
        private bool _ValidFields;
        /// <summary>
        /// Set to false when the name fails a check and true after a successful insert or update;
        /// no other line here reads it.
        /// </summary>
        public bool ValidFields
        {
            get
            {
                return this._ValidFields;
            }
            set
            {
                _ValidFields = value;
                RaisePropertyChanged("ValidFields");
            }
        }
        #endregion

        #region "Commands"
        public RelayCommand ShowNewProductCommand { get; set; }
        public RelayCommand SelectImageCommand { get; set; }
        public RelayCommand SaveProductCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand DeleteProductCommand { get; set; }
        /// <summary>
        /// Takes an object so the view can pass the tapped list item; the handler casts it to
        /// ProductJumpListItem.
        /// </summary>
        public RelayCommand<object> UpdateProductCommand { get; set; }
        public RelayCommand ShowGalleryCommand { get; set; }
        public RelayCommand ShowCameraCommand { get; set; }
        public RelayCommand DisableButtons { get; set; }
        public RelayCommand EnableButtons { get; set; }
        #endregion

        #region "Helper methods"
        /// <summary>
        /// Setup the Buttoms to use
        /// </summary>
        private void SetupCommands()
        {
            // Turns off both button groups at once, the only command that leaves neither group
            // usable.
            this.DisableButtons = new RelayCommand(() =>
            {
                this.canSaveCancelButtons = false;
                this.canUseButtons = false;

            });

            // Opens the Save/Cancel pair while keeping the normal buttons off, the same state the
            // edit commands set.
            this.EnableButtons = new RelayCommand(() =>
            {
                this.canSaveCancelButtons = true;
                this.canUseButtons = false;

            });

            this.ShowGalleryCommand = new RelayCommand(() =>
                {
                    PhotoChooser.Show();
                });

            this.ShowCameraCommand = new RelayCommand(() =>
                {
                    CameraChooser.Show();
                });

            /// Save a note/product to the database.
            this.SaveProductCommand = new RelayCommand(() =>
            {
                // The name checks are the same in both branches; what differs is whether the
                // product is inserted or copied onto the tracked row.
                if (isNew)
                {
                    // With no ProductItem this branch does nothing, but the button reset, submit
                    // and rebuild after the branches still run.
                    if (this.ProductItem != null)
                    {
                        // checking for empty fields
                        if (String.IsNullOrWhiteSpace(this.ProductItem.CurrentProduct.Name))
                        {
                            // A blank or whitespace-only name stops the save here and shows a
                            // prompt saying the name is required.
                            ValidFields = false;
                            MessagePrompt mp = new MessagePrompt();
                            mp.Title = "El Nombre es requerido";
                            mp.Show();
                        }

                        /// Checking there is no number
                        else if (!StringHelpers.NoNumberString(this.ProductItem.CurrentProduct.Name))
                        {
                            // Rejected when StringHelpers.NoNumberString returns false; the prompt
                            // says numbers are not allowed in the name.
                            ValidFields = false;
                            MessagePrompt mp = new MessagePrompt();
                            mp.Title = "No se permiten numeros en el campo nombre.";
                            mp.Show();
                        }

                        else
                        {
                            // saving image if it is not null
                            if(Img != null)
                                this.ProductItem.CurrentProduct.ImageUri = DataBaseHelpers.SaveImage(Img);

                            // Stored as a short date string, so its format follows the device's
                            // current culture.
                            this.ProductItem.CurrentProduct.DischargeDate = DateTime.Now.ToShortDateString();
                            // generating new Guid
                            this.ProductItem.CurrentProduct.ProductId = Guid.NewGuid();
                            // getting rid of extra blank spaces
                            this.ProductItem.CurrentProduct.Name = this.ProductItem.CurrentProduct.Name.Trim();
                            //inserting in the dataContext
                            this.dataContext.Products.InsertOnSubmit(this.ProductItem.CurrentProduct);
                            // Added at the end of the list for now; SetupCollections below
                            // discards this list and rebuilds it, which regroups the new item
                            // under its letter.
                            this.Products.Add(this.ProductItem);
                            ValidFields = true;
                        }
                    }
                }

                else
                {
                    // Update branch: reached after UpdateProductCommand, which set isNew to false
                    // and loaded the product's picture into Img.
                    if (this.ProductItem != null)
                    {
                        // checking for empty fields
                        if (String.IsNullOrWhiteSpace(this.ProductItem.CurrentProduct.Name))
                        {
                            ValidFields = false;
                            MessagePrompt mp = new MessagePrompt();
                            mp.Title = "El Nombre es requerido";
                            mp.Show();
                        }

                        /// Checking there is no number
                        else if (!StringHelpers.NoNumberString(this.ProductItem.CurrentProduct.Name))
                        {
                            ValidFields = false;
                            MessagePrompt mp = new MessagePrompt();
                            mp.Title = "No se permiten numeros en el campo nombre.";
                            mp.Show();
                        }

                        else
                        {
                            // The old image file is removed before the new one is saved, so each
                            // product keeps only one stored picture.
                            DataBaseHelpers.DeleteImage(this.ProductItem.CurrentProduct.ImageUri);
                            this.ProductItem.CurrentProduct.DischargeDate = DateTime.Now.ToShortDateString();
                            // Unlike the insert branch, this saves Img without a null check and
                            // stores the returned path on the product.
                            this.ProductItem.CurrentProduct.ImageUri = DataBaseHelpers.SaveImage(Img);

                            // Finds the row the context tracks by ProductId, so the changes below
                            // are the ones SubmitChanges writes.
                            Product product = this.dataContext.Products.Where(x =>
                                x.ProductId == this.ProductItem.CurrentProduct.ProductId)
                                .SingleOrDefault();

                            // Only Name, Note and ImageUri are copied onto the tracked row; other
                            // fields keep the values the context already holds.
                            product.Name = this.ProductItem.CurrentProduct.Name;
                            product.Note = this.ProductItem.CurrentProduct.Note;
                            product.ImageUri = this.ProductItem.CurrentProduct.ImageUri;

                            ValidFields = true;
                        }
                    }
                }
                // Returns the screen to browse mode on every path, including when a name check
                // failed and nothing was saved.
                this.canUseButtons = true;
                this.canSaveCancelButtons = false;

                // Writes any pending insert or update in one call; after a failed check there may
                // be nothing pending.
                this.dataContext.SubmitChanges();
                // Rebuilds the grouped list from ShopListHelpers so headers and grouping match the
                // saved data.
                this.SetupCollections();
            });

            /// cancel the changes and in Savecancel buttons
            this.CancelCommand = new RelayCommand(() =>
            {
                // Only switches the buttons back; edits already typed into ProductItem are not
                // undone here.
                this.canUseButtons = true;
                this.canSaveCancelButtons = false;
            });

            /// enable the buttons and cursor for a new Instance
            this.ShowNewProductCommand = new RelayCommand(() =>
            {
                // Enters edit mode: normal buttons off, Save/Cancel on.
                this.canUseButtons = false;
                this.canSaveCancelButtons = true;


                // Makes the next save take the insert branch, which assigns a new Guid.
                isNew = true;
                // A fresh item whose CurrentProduct the form fills in; the name checks in
                // SaveProductCommand read it.
                this.ProductItem = new ProductJumpListItem();
                // Clears any picture left from an earlier edit, so a new product only gets an
                // image if one is chosen.
                Img = null;
            });

            /// Menu to select where to get the picture from
            this.SelectImageCommand = new RelayCommand(() =>
            {
                // Icons for the two choice buttons, loaded from relative paths in the app package.
                BitmapImage albumImage = new BitmapImage(new Uri("/Icons/appbar.folder.rest.png", UriKind.Relative));
                BitmapImage cameraImage = new BitmapImage(new Uri("/Icons/appbar.feature.camera.rest.png", UriKind.Relative));

                // A prompt whose default buttons are swapped for two round buttons, one for the
                // gallery and one for the camera.
                var messagePrompt = new MessagePrompt { Title = "De donde quieres tomar la foto?" };
                var btnAlbum = new RoundButton { Content = "Galería", ImageSource = albumImage };

                // Starts the chooser before hiding the prompt; the picture arrives later through
                // PhotoChooser_Completed.
                btnAlbum.Click += (o, arg) =>
                {
                    PhotoChooser.Show();
                    messagePrompt.Hide();
                };

                var btnCamera = new RoundButton { Content = "Cámara", ImageSource = cameraImage };

                btnCamera.Click += (o, arg) =>
                   {
                       CameraChooser.Show();
                       messagePrompt.Hide();
                   };

                // Clears the prompt's built-in buttons so only the gallery and camera buttons are
                // shown.
                messagePrompt.ActionPopUpButtons.Clear();
                messagePrompt.ActionPopUpButtons.Add(btnAlbum);
                messagePrompt.ActionPopUpButtons.Add(btnCamera);

                // A new handler is attached each time the command runs, but each prompt object is
                // used only once.
                messagePrompt.Completed += new EventHandler<PopUpEventArgs<string, PopUpResult>>(stringObject_Completed);
                messagePrompt.Show();
            });

            /// Delete the item of the database and the linq collection
            this.DeleteProductCommand = new RelayCommand(() =>
            {
                // Does nothing when no item is selected; otherwise the user must confirm before
                // anything is removed.
                if (this.ProductItem != null)
                {
                    // confirmation window
                    MessageBoxResult confirm = MessageBox.Show("Realmente deseas eliminar este Producto? se borrará de forma permanente.", "Advertencia", MessageBoxButton.OKCancel);
                    // On OK, the image file, the database row and the list entry are removed in
                    // that order, then the deletion is submitted.
                    if (confirm == MessageBoxResult.OK)
                    {
                        // deleting the image from the file
                        DataBaseHelpers.DeleteImage(this.ProductItem.CurrentProduct.ImageUri);
                        /// deleting in db
                        this.dataContext.Products.DeleteOnSubmit(this.ProductItem.CurrentProduct);
                        /// deleting in the collection
                        this.Products.Remove(this.ProductItem);
                        /// submiting changes
                        dataContext.SubmitChanges();
                    }

                }
            });

            /// Setup the item to update
            this.UpdateProductCommand = new RelayCommand<object>((obj) =>
            {
                // If obj is not a ProductJumpListItem the cast yields null, and the next line
                // reads through it.
                ProductJumpListItem ProductItem = obj as ProductJumpListItem;
                // Loads the stored picture so the form shows it and a save without a new pick
                // writes it back.
                Img = DataBaseHelpers.LoadImage(ProductItem.CurrentProduct.ImageUri);

                // Makes the next save take the update branch, which looks up the row by this
                // item's ProductId.
                this.isNew = false;
                this.canUseButtons = false;
                this.canSaveCancelButtons = true;
                // Trims the name on the shared item before the form binds to it, so stray spaces
                // are gone before editing.
                ProductItem.CurrentProduct.Name = ProductItem.CurrentProduct.Name.Trim();
                this.ProductItem = ProductItem;
                // Tells the view, on the PRODUCTANIMATIONS_TOKEN channel, to show the product
                // form.
                Messenger.Default.Send<String>("ShowNewProduct", "PRODUCTANIMATIONS_TOKEN");            // Message to make visible newProductView;
            });
        }
        // Small callback function to handle the confirmation result
        void stringObject_Completed(object sender, PopUpEventArgs<string, PopUpResult> e)
        {
            // Combines the mapped prompt result with the prompt's result text into a local string.
            string message = GetBaseResult(e.PopUpResult) + e.Result;
        }

        /// <summary>
        /// Maps the prompt outcome to a label: Ok gives "OK!", Cancelled gives "CANCELLED!",
        /// anything else gives "meh?".
        /// </summary>
        private string GetBaseResult(PopUpResult popUp)
        {
            string message = "meh?";

            if (popUp == PopUpResult.Ok)
                message = "OK!";
            else if (popUp == PopUpResult.Cancelled)
                message = "CANCELLED!";

            return message;
        }

        /// <summary>
        /// Setup Products Collection
        /// </summary> 
        private void SetupCollections()
        {
            // InitItems replaces this collection again with one of its own, so the view gets two
            // PropertyChanged notifications.
            this.Products = new ObservableCollection<ProductJumpListItem>();
            this.InitItems();
        }

        /// <summary>
        /// Completed from the Camera Chooser for Image result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraChooser_Completed(object sender, PhotoResult e)
        {
            // ChosenPhoto is null when the user backs out of the camera, and Img is then left
            // unchanged.
            if (e.ChosenPhoto != null)
            {     
                BitmapImage _image = new BitmapImage();
                // Decodes the photo stream into the bitmap that the view shows and that a save
                // later stores.
                _image.SetSource(e.ChosenPhoto);
                Img = _image;
            }
        }

        /// <summary>
        /// Completed from the Gallery Chooser for image result
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PhotoChooser_Completed(object sender, PhotoResult e)
        {
            // Same handling as the camera: a null stream means nothing was picked.
            if (e.ChosenPhoto != null)
            {
                BitmapImage _image = new BitmapImage();
                _image.SetSource(e.ChosenPhoto);
                Img = _image;
            }
        }

        /// <summary>
        /// Init Collections
        /// </summary>
        protected virtual void InitItems()
        {
            // Builds a flat list in which each group's header item comes right before that group's
            // products.
            this.Products = new ObservableCollection<ProductJumpListItem>();
            // Marks that the next product starts a group and needs a header placed before it.
            bool first = false;

            /// Obteniendo los productos
            DictionaryProducts = ShopListHelpers.getJumpListProducts();
            
                // Position counter within a group: the header takes 1 and the products take 2, 3
                // and so on.
                int i = 0;
                foreach (var person in DictionaryProducts)
                {
                    // Resets the position for each group; for a group "a" with two products this
                    // yields header(1,"a"), item(2,"a"), item(3,"a").
                    i = 1;
                    foreach (var person2 in person.Value)
                    {
                        // True only for a group's first product, so each group that has products
                        // gets exactly one header.
                        if (i == 1)
                        {
                            first = true;
                        }
                        if (first)
                        {
                            // The header has no CurrentProduct and is marked as enabled and as a
                            // header, unlike product items.
                            this.Products.Add(new ProductJumpListItem(i, person.Key) { IsEnabled = true, IsHeader = true });
                            first = false;
                        }
                        // Incremented before the product item is built, so the first product gets
                        // 2, after the header's 1.
                        i++;

                        ProductJumpListItem x;
                        // Each product item carries its group key and position, plus its Guid as a
                        // string for the message lookup in the constructor.
                        x = new ProductJumpListItem(i, person.Key);
                        x.CurrentProduct = person2;
                        x.ProductId = person2.ProductId.ToString();

                        this.Products.Add(x);
                    }
                    // An empty group never enters the inner loop, so it adds no header and no
                    // items.
                    first = true;
                }

        }

        /// <summary>
        /// Rebuilds DictionaryProducts straight from the data context, one group for each letter
        /// from A to Z.
        /// </summary>
        private void GroupingProducts()
        {
            /// populating Dictionary
            DictionaryProducts = new Dictionary<string, List<Product>>();

            // Grouping the products by the first letter of their name
            var a = from x in this.dataContext.Products where x.Name[0] == 'A' || x.Name[0] == 'a' select x;
            // Each query compares the first character of Name in both cases; names that begin with
            // anything other than an ASCII letter match no group.
            var b = from x in this.dataContext.Products where x.Name[0] == 'B' || x.Name[0] == 'b' select x;
            var c = from x in this.dataContext.Products where x.Name[0] == 'C' || x.Name[0] == 'c' select x;
            var d = from x in this.dataContext.Products where x.Name[0] == 'D' || x.Name[0] == 'd' select x;
            var e = from x in this.dataContext.Products where x.Name[0] == 'E' || x.Name[0] == 'e' select x;
            var f = from x in this.dataContext.Products where x.Name[0] == 'F' || x.Name[0] == 'f' select x;
            var g = from x in this.dataContext.Products where x.Name[0] == 'G' || x.Name[0] == 'g' select x;
            var h = from x in this.dataContext.Products where x.Name[0] == 'H' || x.Name[0] == 'h' select x;
            var iq = from x in this.dataContext.Products where x.Name[0] == 'I' || x.Name[0] == 'i' select x;
            var j = from x in this.dataContext.Products where x.Name[0] == 'J' || x.Name[0] == 'j' select x;
            var k = from x in this.dataContext.Products where x.Name[0] == 'K' || x.Name[0] == 'k' select x;
            var l = from x in this.dataContext.Products where x.Name[0] == 'L' || x.Name[0] == 'l' select x;
            var m = from x in this.dataContext.Products where x.Name[0] == 'M' || x.Name[0] == 'm' select x;
            var n = from x in this.dataContext.Products where x.Name[0] == 'N' || x.Name[0] == 'n' select x;
            var o = from x in this.dataContext.Products where x.Name[0] == 'O' || x.Name[0] == 'o' select x;
            var p = from x in this.dataContext.Products where x.Name[0] == 'P' || x.Name[0] == 'p' select x;
            var q = from x in this.dataContext.Products where x.Name[0] == 'Q' || x.Name[0] == 'q' select x;
            var r = from x in this.dataContext.Products where x.Name[0] == 'R' || x.Name[0] == 'r' select x;
            var s = from x in this.dataContext.Products where x.Name[0] == 'S' || x.Name[0] == 's' select x;
            var t = from x in this.dataContext.Products where x.Name[0] == 'T' || x.Name[0] == 't' select x;
            var u = from x in this.dataContext.Products where x.Name[0] == 'U' || x.Name[0] == 'u' select x;
            var v = from x in this.dataContext.Products where x.Name[0] == 'V' || x.Name[0] == 'v' select x;
            var w = from x in this.dataContext.Products where x.Name[0] == 'W' || x.Name[0] == 'w' select x;
            var xx= from x in this.dataContext.Products where x.Name[0] == 'X' || x.Name[0] == 'x' select x;
            var y = from x in this.dataContext.Products where x.Name[0] == 'Y' || x.Name[0] == 'y' select x;
            var z = from x in this.dataContext.Products where x.Name[0] == 'Z' || x.Name[0] == 'z' select x;

            // Keys are lowercase letters added in alphabetical order, and every letter is added
            // even when its list is empty.
            DictionaryProducts.Add("a", a.ToList());
            DictionaryProducts.Add("b", b.ToList());
            DictionaryProducts.Add("c", c.ToList());
            DictionaryProducts.Add("d", d.ToList());
            DictionaryProducts.Add("e", e.ToList());
            DictionaryProducts.Add("f", f.ToList());
            DictionaryProducts.Add("g", g.ToList());
            DictionaryProducts.Add("h", h.ToList());
            DictionaryProducts.Add("i", iq.ToList());
            DictionaryProducts.Add("j", j.ToList());
            DictionaryProducts.Add("k", k.ToList());
            DictionaryProducts.Add("l", l.ToList());
            DictionaryProducts.Add("m", m.ToList());
            DictionaryProducts.Add("n", n.ToList());
            DictionaryProducts.Add("o", o.ToList());
            DictionaryProducts.Add("p", p.ToList());
            DictionaryProducts.Add("q", q.ToList());
            DictionaryProducts.Add("r", r.ToList());
            DictionaryProducts.Add("s", s.ToList());
            DictionaryProducts.Add("t", t.ToList());
            DictionaryProducts.Add("u", u.ToList());
            DictionaryProducts.Add("v", v.ToList());
            DictionaryProducts.Add("w", w.ToList());
            // The query held in xx is stored under the key "x", because x is already the name of
            // each query's range variable.
            DictionaryProducts.Add("x", xx.ToList());
            DictionaryProducts.Add("y", y.ToList());
            DictionaryProducts.Add("z", z.ToList());
        }
        #endregion
    }

}
