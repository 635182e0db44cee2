/*
 * Manages the local database file and the JPEG images kept in the app's isolated storage.
 * SetupDataBase seeds storage on first run by copying a bundled database and a fixed set of
 * bundled images into an Images folder. If that copy throws, it creates the database through the
 * data context instead. SaveImage, LoadImage and DeleteImage write, read and remove images by the
 * isolated-storage path that SaveImage returns. getTotalOfProducts counts product rows. Each
 * database method opens and disposes its own data context on the Cnn connection string.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Microsoft.Phone;

using System.Linq;

using ShoppingListEntities;

namespace ShoppingList.Helpers
{
    public static class DataBaseHelpers
    {
        /// <summary>
        /// Points the data context at shoppinglistdb.sdf in isolated storage. RestoreDataBase
        /// writes the bundled copy under this same file name, so the two names must stay in step.
        /// </summary>
        public static readonly string Cnn = @"isostore:/shoppinglistdb.sdf";

        /// <summary>
        /// Only checks for the file and creates nothing, so callers can test for a first run before
        /// calling SetupDataBase.
        /// </summary>
        public static bool VerifyExistDataBase()
        {
            using (ShoppingListDataContext dataBase = new ShoppingListDataContext(Cnn))
            {
                return dataBase.DatabaseExists();
            }
        }

        public static void SetupDataBase()
        {
            using (ShoppingListDataContext dataBase = new ShoppingListDataContext(Cnn))
            {
                // Restores only when the database file is missing, so calls on later launches
                // leave existing data untouched.
                if (!dataBase.DatabaseExists())
                {
                    RestoreDataBase();
                }
            }
        }

        private static void RestoreDataBase()
        {
            try
            {
                var resourceStream = Application.GetResourceStream(new Uri("/ShoppingList;component/DataInfo/shoppinglistdb.sdf",
                                                                           UriKind.RelativeOrAbsolute)).Stream;
                // The whole resource is read into one buffer sized from the stream length, then
                // written out in a single call.
                var buffer = new byte[resourceStream.Length];
                resourceStream.Read(buffer, 0, (int) resourceStream.Length);
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication();
                using (IsolatedStorageFileStream targetStream = isoFile.CreateFile("shoppinglistdb.sdf"))
                {
                    targetStream.Write(buffer, 0, buffer.Length);
                    targetStream.Flush();
                }
                resourceStream.Close();
                resourceStream.Dispose();

                // Each bundled image is copied into the Images folder under the same name. An
                // exception from any of these copies also lands in the catch below.
                SaveLocalImage("06a797af-607f-404a-a5ed-ef1f88fc6acd.jpg", "Images");
                SaveLocalImage("1626f45f-7387-4174-8a4e-539da8e21ca6.jpg", "Images");
                SaveLocalImage("1aa757f6-66de-4981-8d28-a09ffeef44c2.jpg", "Images");
                SaveLocalImage("1aaed873-39ae-4c8e-a2e8-cbfa4dbb3f0a.jpg", "Images");
                SaveLocalImage("1d421788-0b7e-4bc2-ba24-35616add362d.jpg", "Images");
                SaveLocalImage("1e9144c4-91cd-4b62-88c7-d48abf50a37f.jpg", "Images");
                SaveLocalImage("2d87ce60-25d6-4931-9cad-96749ac8e181.jpg", "Images");
                SaveLocalImage("33c6159a-ca89-4bbe-a92a-e10ca27c8f00.jpg", "Images");
                SaveLocalImage("47750ad2-37a7-4998-87f3-8031764784d6.jpg", "Images");
                SaveLocalImage("4b09f506-5905-4724-9563-d36a4c510786.jpg", "Images");
                SaveLocalImage("550dd274-fada-4b0a-8abf-bd2e7f331c88.jpg", "Images");
                SaveLocalImage("638193e7-502d-4185-bd17-d56f5efb3525.jpg", "Images");
                SaveLocalImage("72974ff5-30d5-4e38-a78d-0bc54f49cc20.jpg", "Images");
                SaveLocalImage("836fbf00-fd0e-4d17-b66e-ea01ff79e5ca.jpg", "Images");
                SaveLocalImage("cf76d987-c167-4e20-b415-18679ed3fba1.jpg", "Images");
                SaveLocalImage("e022ed89-83f9-43f5-8f69-dc93f5509a2e.jpg", "Images");
                SaveLocalImage("e5849cfc-5d8c-4919-9e98-8649397fc795.jpg", "Images");
                SaveLocalImage("e9db22d9-45c8-4485-88b0-e05a757ae5d2.jpg", "Images");
                SaveLocalImage("ea88e16d-a880-49b0-807c-0d0bfda216e0.jpg", "Images");
            }
            catch (Exception)
            {
                // Fallback for any failure above: if no database file exists yet, create an empty
                // one from the data context's schema. If the file was already written before the
                // failure, it is kept as it is.
                using (ShoppingListDataContext dataBase = new ShoppingListDataContext(Cnn))
                {
                    if (!dataBase.DatabaseExists())
                    {
                        dataBase.CreateDatabase();
                    }
                }
            }
        }

        private static void SaveLocalImage(string Name, string Folder)
        {
            // With Name "a.jpg" and Folder "Images", this gives "/Images/a.jpg" in storage, and
            // appName gives "/ShoppingList;component/DataInfo/a.jpg" for the bundled resource.
            var tempJPG = Path.Combine("/" + Folder + "/", Name);
            string appName = Path.Combine("/ShoppingList;component/DataInfo/", Name);

            var iso = IsolatedStorageFile.GetUserStoreForApplication();
            try
            {
                if (!iso.DirectoryExists("Images"))
                {
                    iso.CreateDirectory("Images");
                }
                // An existing copy is deleted first because the stream below opens with
                // FileMode.CreateNew, which throws if the file is already there.
                if (iso.FileExists(tempJPG))
                {
                    iso.DeleteFile(tempJPG);
                }

                iso.Dispose();
            }
            finally
            {
                if (iso != null)
                    iso.Dispose();
            }

            using (var filestream = new IsolatedStorageFileStream(tempJPG, FileMode.CreateNew,
                                                                  IsolatedStorageFile.GetUserStoreForApplication()))
            {
                var db = Application.GetResourceStream(new Uri(appName, UriKind.RelativeOrAbsolute)).Stream;
                // The JPEG is decoded and re-encoded at its original width and height with quality
                // 100. This work is handed to DispatchService.Dispatch, and the lambda closes the
                // target stream itself.
                DispatchService.Dispatch(() => //SaveImage
                {
                    var wb = PictureDecoder.DecodeJpeg(db);
                    wb.SaveJpeg(filestream, wb.PixelWidth, wb.PixelHeight, 0, 100);
                    StreamResourceInfo srUserImage = null;
                    srUserImage = Application.GetResourceStream(new Uri(tempJPG, UriKind.Relative));

                    filestream.Close();
                    filestream.Dispose();
                });
                db.Close();
                db.Dispose();
            }
        }

        /// <summary>
        /// Save an image to isolated storage and return its path
        /// </summary>
        public static String SaveImage(BitmapImage Img)
        {
            if (Img != null)
            {
                // A fresh Guid gives each saved image its own name, such as "\Images\<guid>.jpg".
                string tempJPG = "\\Images\\" + Guid.NewGuid() + ".jpg";

                var imageWritable = new WriteableBitmap(Img);

                var iso = IsolatedStorageFile.GetUserStoreForApplication();
                try
                {
                    if (!iso.DirectoryExists("Images"))
                    {
                        iso.CreateDirectory("Images");
                    }
                    // This existence check and delete mirror SaveLocalImage, because the stream
                    // below also uses FileMode.CreateNew.
                    if (iso.FileExists(tempJPG))
                    {
                        iso.DeleteFile(tempJPG);
                    }

                    iso.Dispose();
                }
                finally
                {
                    if (iso != null)
                        iso.Dispose();
                }

                using (var filestream = new IsolatedStorageFileStream(tempJPG, FileMode.CreateNew,
                                                                      IsolatedStorageFile.GetUserStoreForApplication()))
                {
                    DispatchService.Dispatch(() =>
                    {
                        var wb = new WriteableBitmap(Img);
                        // The image is always saved scaled to 250 by 250 pixels at quality 90,
                        // whatever the source size.
                        wb.SaveJpeg(filestream, 250, 250, 0, 90);
                        StreamResourceInfo srUserImage = null;
                        srUserImage = Application.GetResourceStream(new Uri(tempJPG, UriKind.Relative));

                        filestream.Close();
                        filestream.Dispose();
                    });

                    // The returned path is the key that callers later pass to LoadImage or
                    // DeleteImage.
                    return tempJPG;
                }
            }
            // A null image yields the marker string "WithOut Image" rather than null or a path.
            return "WithOut Image";
        }

        /// <summary>
        /// Returns null when the path is null or empty, when the file is zero-length, or when
        /// isolated storage throws. The path is trimmed before the file is opened.
        /// </summary>
        public static BitmapImage LoadImage(string path)
        {
            if (!String.IsNullOrEmpty(path))
            {
                var image = new BitmapImage();
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    try
                    {
                        using (var filestream = iso.OpenFile(path.Trim(), FileMode.Open, FileAccess.Read))
                        {
                            // An empty file returns null rather than a blank BitmapImage.
                            if (filestream.Length > 0)
                            {
                                image.SetSource(filestream);
                                return image;
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                    catch (IsolatedStorageException) // Handle possible exceptions
                    {
                        return null;
                    }
                    finally
                    {
                        iso.Dispose();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing for a null or empty path. A missing file and IsolatedStorageException are
        /// both ignored without any signal to the caller.
        /// </summary>
        public static void DeleteImage(string path)
        {
            if (!String.IsNullOrEmpty(path))
            {
                var image = new BitmapImage();
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    try
                    {
                        if (iso.FileExists(path))
                        {
                            iso.DeleteFile(path);
                        }
                    }
                    catch (IsolatedStorageException) // Handle possible exceptions
                    {
                    }
                }
            }
        }

        public static int getTotalOfProducts()
        {
            using (ShoppingListDataContext dataBase = new ShoppingListDataContext(Cnn))
            {
                // The existence check comes first so that no query runs against a missing
                // database; in that case the count is 0.
                return dataBase.DatabaseExists() ? dataBase.Products.Count() : 0;
            }
        }
    }
}
