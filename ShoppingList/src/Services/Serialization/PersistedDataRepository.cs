/*
 * Stores shopping items and sync update state as two JSON files through a filesystem provider
 * resolved from the Xamarin DependencyService. Item data carries a schema version. Saving stamps
 * the current version. Loading a file with another version reads it again as a raw JObject,
 * migrates that in place and converts the result. Update state is read inside a try block and
 * falls back to default values when the file is missing or can't be read. Item loading has no such
 * guard and lets read and parse errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShoppingList.Contracts;
using Xamarin.Forms;

namespace ShoppingList.Services.Serialization
{
    public class PersistedDataRepository
    {
        const int currentVersion = 1;

        const string itemsFileName = "data.json";
        const string updatesFileName = "updates.json";

        private readonly JsonSerializer serializer = new JsonSerializer();
        /// <summary>
        /// Static, so the provider is resolved once for the class and shared by every instance.
        /// </summary>
        private static readonly IFilesystemProvider filesystem = DependencyService.Get<IFilesystemProvider>();

        /// <summary>
        /// Always opens the items file; LoadUpdates reads its own file separately.
        /// </summary>
        static TResult FromJsonFile<TResult>(Func<JsonTextReader, TResult> action)
        {
            using (var stream = filesystem.OpenRead(itemsFileName))
            using (var reader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(reader))
            {
                return action(jsonReader);
            }
        }

        public SerializedShoppingItems LoadShoppingItems()
        {
            if (!filesystem.FileExists(itemsFileName))
            {
                return new SerializedShoppingItems { Items = new List<ShoppingItemMessage>() };
            }

            // This first read mainly gives the stored Version. A file without one deserializes to
            // 0 and so goes through migration.
            var result = FromJsonFile(x => serializer.Deserialize<SerializedShoppingItems>(x));

            if (result.Version != currentVersion)
            {
                // The file is opened a second time because the first reader has already been used
                // up, and migration needs the untyped tree.
                var objWithUnknownSchema = FromJsonFile(x => JObject.Load(x));
                Migrate(result.Version, objWithUnknownSchema);
                result = objWithUnknownSchema.ToObject<SerializedShoppingItems>();
            }

            return result;
        }

        void Migrate(int oldVersion, JObject obj)
        {
            if (oldVersion < 1)
            {
                // Each version step patches the raw JSON. Files below version 1 get "f" set to
                // true on every entry in Items.
                foreach (var item in obj["Items"])
                {
                    item["f"] = true;
                }
            }
        }

        public void Save(SerializedShoppingItems data)
        {
            // Changes the caller's object, so its Version is current after saving.
            data.Version = currentVersion;

            using (var stream = filesystem.Create(itemsFileName))
            using (var writer = new StreamWriter(stream))
            using (var jsonWriter = new JsonTextWriter(writer))
            {
                serializer.Serialize(jsonWriter, data);
            }
        }

        public SerializedUpdates LoadUpdates()
        {
            // Any exception, including a corrupt file, is swallowed, and the caller gets the
            // default state instead.
            try
            {
                if (filesystem.FileExists(updatesFileName))
                {
                    using (var stream = filesystem.OpenRead(updatesFileName))
                    using (var reader = new StreamReader(stream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        return serializer.Deserialize<SerializedUpdates>(jsonReader);
                    }
                }
            }
            catch (Exception) { }

            // Default sync state: last version 0, as if no updates had ever been received.
            return new SerializedUpdates
            {
                LastVersion = 0,
                Nonce = Guid.Empty,
            };
        }

        public void Save(SerializedUpdates data)
        {
            using (var stream = filesystem.Create(updatesFileName))
            using (var writer = new StreamWriter(stream))
            using (var jsonWriter = new JsonTextWriter(writer))
            {
                serializer.Serialize(jsonWriter, data);
            }
        }
    }

    public class SerializedShoppingItems
    {
        public int Version { get; set; }
        public List<ShoppingItemMessage> Items { get; set; }
    }

    public class SerializedUpdates
    {
        public Guid Nonce { get; set; }
        public int LastVersion { get; set; }
    }
}
