using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ShoppingList.Contracts;

namespace HouseholdServer
{
    /// <summary>
    /// One household's store: its items, a version that grows with each change, and a nonce made
    /// when the store starts, so that a client can tell whether its version is of this store.
    /// Every item and deletion remembers the version that made it.
    /// </summary>
    public class Household
    {
        private readonly object sync = new object();
        private readonly Guid nonce = Guid.NewGuid();
        private readonly Dictionary<Guid, (ShoppingItemMessage Item, int Version)> items = new Dictionary<Guid, (ShoppingItemMessage, int)>();
        private readonly Dictionary<Guid, int> deletedItems = new Dictionary<Guid, int>();
        private readonly List<HouseholdConnection> connections = new List<HouseholdConnection>();
        private int version;

        /// <summary>
        /// Merges the client's list, pushes to it all it has not seen, and pushes what it brought
        /// to the household's other connections. A client item is taken where the store does not
        /// have it, or where the store has not changed it since the client's version.
        /// </summary>
        public void Connect(HouseholdConnection connection, ConnectMessage msg)
        {
            lock (sync)
            {
                connections.Add(connection);
                var seenVersion = msg.Nonce == nonce ? msg.LastVersion : 0;

                var brought = (msg.Items ?? new List<ShoppingItemMessage>())
                    .Where(x => items.TryGetValue(x.Id, out var stored)
                        ? stored.Version <= seenVersion && ToJson(Merge(stored.Item, x)) != ToJson(stored.Item)
                        : !(deletedItems.TryGetValue(x.Id, out var deletedIn) && deletedIn > seenVersion))
                    .ToList();
                if (brought.Count > 0)
                    version++;
                var taken = brought.Select(Apply).ToList();

                Push(new[] { connection },
                    items.Values.Where(x => x.Version > seenVersion).Select(x => x.Item).ToList(),
                    deletedItems.Where(x => x.Value > seenVersion).Select(x => x.Key).ToList());

                if (taken.Count > 0)
                    Push(connections.Where(x => x != connection), taken, null);
            }
        }

        /// <summary>
        /// Applies the changed fields (null: unchanged; an unknown id is created), removes the
        /// deleted ids, and pushes the change to every connection, the sender's too.
        /// </summary>
        public void Update(UpdatesMessage msg)
        {
            lock (sync)
            {
                version++;
                var updated = (msg.UpdatedItems ?? new List<ShoppingItemMessage>()).Select(Apply).ToList();

                var deleted = msg.DeletedItems ?? new List<Guid>();
                foreach (var id in deleted)
                {
                    items.Remove(id);
                    deletedItems[id] = version;
                }

                Push(connections, updated, deleted);
            }
        }

        public void Leave(HouseholdConnection connection)
        {
            lock (sync)
            {
                connections.Remove(connection);
            }
        }

        private void Push(IEnumerable<HouseholdConnection> to, List<ShoppingItemMessage> updated, List<Guid> deleted)
        {
            var push = new UpdatesPushMessage
            {
                UpdatedItems = updated,
                DeletedItems = deleted,
                NewVersion = version,
                Nonce = nonce,
            };
            foreach (var connection in to.ToList())
                connection.Send(push);
        }

        /// <summary>
        /// Stores the change in this version, over the stored item or as a new one.
        /// </summary>
        private ShoppingItemMessage Apply(ShoppingItemMessage change)
        {
            var item = Merge(items.TryGetValue(change.Id, out var stored) ? stored.Item : new ShoppingItemMessage { Id = change.Id }, change);
            items[change.Id] = (item, version);
            deletedItems.Remove(change.Id);
            return item;
        }

        private static string ToJson(ShoppingItemMessage item) => JsonConvert.SerializeObject(item);

        private static ShoppingItemMessage Merge(ShoppingItemMessage item, ShoppingItemMessage change)
        {
            return new ShoppingItemMessage
            {
                Id = item.Id,
                Name = change.Name ?? item.Name,
                Category = change.Category ?? item.Category,
                Aisle = change.Aisle ?? item.Aisle,
                ChosenOn = change.ChosenOn ?? item.ChosenOn,
                Quantity = change.Quantity ?? item.Quantity,
                PromptForQuantity = change.PromptForQuantity ?? item.PromptForQuantity,
                PurchasedOn = change.PurchasedOn ?? item.PurchasedOn,
                PurchasedQuantity = change.PurchasedQuantity ?? item.PurchasedQuantity,
                IsOneOffItem = change.IsOneOffItem ?? item.IsOneOffItem,
                IsFavourite = change.IsFavourite ?? item.IsFavourite,
            };
        }
    }
}
