/*
 * Keeps the local shopping list in step with a remote household list by exchanging JSON messages
 * over the comms client. Local add, edit, delete and clear-purchased events become
 * UpdatesMessages, which are sent only while connected. On each connection, a ConnectMessage
 * carries the household key, the last applied version, the nonce and every local item. Incoming
 * UpdatesPushMessages are applied through the ShoppingItemManager with outgoing updates switched
 * off, and then the new version and nonce are persisted. Load has to run before the first
 * connection so that the stored version and nonce are the ones sent.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using ShoppingList.Contracts;
using ShoppingList.Domain;
using ShoppingList.Services.Serialization;
using ShoppingList.Utils;

namespace ShoppingList.Services.Comms
{
    public class ShoppingItemSynchronizer : IMessageVisitor, IDisposable
    {
        private static readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        private readonly string householdId;
        private readonly ShoppingItemManager shoppingItemManager;
        private readonly CommsClient commsClient;
        private readonly PersistedDataRepository persistedDataRepo;

        /// <summary>
        /// nonce and lastVersion come from Load and change only when a push is applied. Save writes
        /// them back after each push.
        /// </summary>
        private Guid nonce;
        private int lastVersion;
        /// <summary>
        /// This is reset on disconnect, so the first push after each connection triggers the
        /// purchased-items clean-up.
        /// </summary>
        private bool haveHadFirstSync;

        /// <summary>
        /// This is cleared while a push is applied, so the manager events raised by those saves and
        /// deletes are not sent back out as local updates.
        /// </summary>
        private bool subscribeToUpdates = true;

        public ShoppingItemSynchronizer(
            string householdId,
            ShoppingItemManager shoppingItemManager,
            CommsClient commsClient,
            PersistedDataRepository persistedDataRepo)
        {
            this.householdId = householdId;
            this.shoppingItemManager = shoppingItemManager;
            this.commsClient = commsClient;
            this.persistedDataRepo = persistedDataRepo;

            this.commsClient.IsConnectedChanged += IsConnectedChanged;
            this.commsClient.MessageReceived += MessageReceived;

            this.shoppingItemManager.ShoppingItemAdded += ShoppingItemAdded;
            this.shoppingItemManager.ShoppingItemEdited += ShoppingItemEdited;
            this.shoppingItemManager.ShoppingItemDeleted += ShoppingItemDeleted;
            this.shoppingItemManager.PurchasedItemsCleared += PurchasedItemsCleared;
        }

        public void Load()
        {
            var updates = persistedDataRepo.LoadUpdates();
            nonce = updates.Nonce;
            lastVersion = updates.LastVersion;
        }

        private void Save()
        {
            var updates = new SerializedUpdates
            {
                Nonce = nonce,
                LastVersion = lastVersion,
            };
            persistedDataRepo.Save(updates);
        }

        private void IsConnectedChanged(object sender, CommsClientIsConnectedChangedEventArgs e)
        {
            if (e.IsConnected)
            {
                // The whole item list is sent, not just changes, so the other side gets the full
                // local state together with the version and nonce from the last applied push.
                var msg = new ConnectMessage()
                {
                    HouseholdKey = householdId,
                    LastVersion = lastVersion,
                    Nonce = nonce,
                    Items = shoppingItemManager.GetItems().Select(x => x.ToShoppingItemMessage()).ToList(),
                };
                SendMessage(Message.Create(msg));
            }
            else
            {
                haveHadFirstSync = false;
            }
        }

        private void ShoppingItemAdded(object sender, ShoppingItemChangedEventArgs e)
        {
            if (subscribeToUpdates)
                SendMessage(Message.Create(new UpdatesMessage
                {
                    UpdatedItems = new[] { e.ShoppingItem.ToShoppingItemMessage() }.ToList()
                }));
        }

        private void ShoppingItemEdited(object sender, ShoppingItemEditedEventArgs e)
        {
            if (subscribeToUpdates)
                SendMessage(Message.Create(new UpdatesMessage
                {
                    UpdatedItems = new[] { e.NewShoppingItem.ToShoppingItemMessageFromDelta(e.OldShoppingItem) }.ToList()
                }));
        }

        private void ShoppingItemDeleted(object sender, ShoppingItemChangedEventArgs e)
        {
            if (subscribeToUpdates)
                SendMessage(Message.Create(new UpdatesMessage
                {
                    DeletedItems = new[] { e.ShoppingItem.Id }.ToList()
                }));
        }

        private void PurchasedItemsCleared(object sender, PurchasedItemsClearedEventArgs e)
        {
            if (subscribeToUpdates)
            {
                SendMessage(Message.Create(new UpdatesMessage
                {
                    UpdatedItems = e.EditedItems.Select(x => x.NewItem.ToShoppingItemMessageFromDelta(x.OldItem)).ToList(),
                    DeletedItems = e.DeletedItems.Select(x => x.Id).ToList(),
                }));
            }
        }

        private void SendMessage(Message message)
        {
            // Nothing is queued while disconnected; the next ConnectMessage carries the current
            // items instead.
            if (commsClient.IsConnected)
            {
                try
                {
                    // Exceptions from the send are caught and ignored, so a send error never
                    // propagates back into the ShoppingItemManager event that raised it.
                    commsClient.Send(JsonConvert.SerializeObject(message));
                }
                catch
                {
                }
            }
        }

        private void MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // The message is handed to this object as its visitor. The Accept overloads for
            // ConnectMessage and UpdatesMessage throw, so only pushes are applied.
            JsonConvert.DeserializeObject<Message>(e.Message).Visit(this);
        }

        public void Accept(ConnectMessage msg)
        {
            throw new NotSupportedException();
        }

        public void Accept(UpdatesMessage msg)
        {
            throw new NotSupportedException();
        }

        public void Accept(UpdatesPushMessage msg)
        {
            subscribeToUpdates = false;
            try
            {
                // The lookup is a snapshot taken before any change, so both updates and deletes
                // are matched against the items as they were when the push arrived.
                var items = shoppingItemManager.GetItems().ToDictionary(x => x.Id, x => x);
                if (msg.UpdatedItems != null)
                {
                    foreach (var item in msg.UpdatedItems)
                    {
                        ShoppingItem updatedItem;
                        if (items.TryGetValue(item.Id, out updatedItem))
                        {
                            // A known id is merged into the existing item, while an unknown id
                            // becomes a new item.
                            updatedItem = updatedItem.UpdateFromShoppingItemMessage(item);
                        }
                        else
                        {
                            updatedItem = item.ToShoppingItem();
                        }
                        shoppingItemManager.SaveShoppingItem(updatedItem);
                    }
                }
                if (msg.DeletedItems != null)
                {
                    foreach (var id in msg.DeletedItems)
                    {
                        ShoppingItem item;
                        // Ids with no local item are skipped.
                        if (items.TryGetValue(id, out item))
                        {
                            shoppingItemManager.DeleteShoppingItem(item);
                        }
                    }
                }
                // The version is taken from every push, but the nonce is replaced only when the
                // push includes one.
                lastVersion = msg.NewVersion;
                if (msg.Nonce != null)
                {
                    nonce = msg.Nonce.Value;
                }
                Save();
            }
            finally
            {
                // This is restored in finally, so a failure while applying a push does not leave
                // later local changes unsent.
                subscribeToUpdates = true;
            }

            // This runs once per connection, after the first push is applied and updates are
            // re-enabled, so any manager events the clean-up raises are sent as updates.
            if (!haveHadFirstSync)
            {
                shoppingItemManager.ClearPurchasedItemsIfAppropriate();
                haveHadFirstSync = true;
            }
        }

        public void Dispose()
        {
            commsClient.IsConnectedChanged -= IsConnectedChanged;
            commsClient.MessageReceived -= MessageReceived;

            shoppingItemManager.ShoppingItemAdded -= ShoppingItemAdded;
            shoppingItemManager.ShoppingItemEdited -= ShoppingItemEdited;
            shoppingItemManager.ShoppingItemDeleted -= ShoppingItemDeleted;
            shoppingItemManager.PurchasedItemsCleared -= PurchasedItemsCleared;
        }
    }
}
