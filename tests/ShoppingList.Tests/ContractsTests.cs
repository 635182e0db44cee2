/*
 * Checks that Message.Create wraps each contract message so that it survives a JSON round trip and
 * that Visit then routes it to the matching IMessageVisitor.Accept overload. The test class is its
 * own visitor: each Accept appends the body it gets to one shared list, so the order of entries
 * follows the order of the Visit calls. A second test checks that Visit throws on a bad name or a
 * missing body, and that no Accept ran when it did.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ShoppingList.Contracts;
using Xunit;

namespace ShoppingList.Tests
{
    public class ContractsTests : IMessageVisitor
    {
        /// <summary>
        /// Filled in the order Visit calls arrive, so the assertions read index 0, 1 and 2 for
        /// Connect, Update and Push; an empty list means no Accept ran.
        /// </summary>
        private readonly List<object> accepted = new List<object>();

        void IMessageVisitor.Accept(ConnectMessage msg) => accepted.Add(msg);

        void IMessageVisitor.Accept(UpdatesMessage msg) => accepted.Add(msg);

        void IMessageVisitor.Accept(UpdatesPushMessage msg) => accepted.Add(msg);

        /// <summary>
        /// Serializes and deserializes with Newtonsoft, so Visit runs on a freshly rebuilt Message,
        /// as a receiving side would get it, and not on the instance that was built.
        /// </summary>
        private static Message OverTheWire(Message message) => JsonConvert.DeserializeObject<Message>(JsonConvert.SerializeObject(message));

        [Fact]
        public void CreateAndVisitCarryEachMessageToItsOwnAccept()
        {
            var nonce = Guid.NewGuid();
            var item = new ShoppingItemMessage { Id = Guid.NewGuid(), Name = "Milk", ChosenOn = 0 };

            OverTheWire(Message.Create(new ConnectMessage { HouseholdKey = "home", LastVersion = 3, Nonce = nonce, Items = new List<ShoppingItemMessage> { item } })).Visit(this);
            OverTheWire(Message.Create(new UpdatesMessage { DeletedItems = new List<Guid> { item.Id } })).Visit(this);
            OverTheWire(Message.Create(new UpdatesPushMessage { UpdatedItems = new List<ShoppingItemMessage> { item }, NewVersion = 4, Nonce = nonce })).Visit(this);

            var connect = Assert.IsType<ConnectMessage>(accepted[0]);
            Assert.Equal(("home", 3, nonce, "Milk", 0), (connect.HouseholdKey, connect.LastVersion, connect.Nonce, connect.Items[0].Name, connect.Items[0].ChosenOn));
            var update = Assert.IsType<UpdatesMessage>(accepted[1]);
            // UpdatedItems was never set, and it comes back null after the round trip, not as an
            // empty list.
            Assert.Equal((null, item.Id), (update.UpdatedItems, update.DeletedItems[0]));
            var push = Assert.IsType<UpdatesPushMessage>(accepted[2]);
            // PurchasedOn was never set on the item, so it comes back null; the cast gives the
            // tuple an int? slot to match.
            Assert.Equal((item.Id, (int?)null, 4, nonce), (push.UpdatedItems[0].Id, push.UpdatedItems[0].PurchasedOn, push.NewVersion, push.Nonce));
        }

        [Fact]
        public void VisitRejectsAnUnknownNameAndAMissingBody()
        {
            // An unknown name throws ArgumentException, and so does a Message with no name at all.
            Assert.Throws<ArgumentException>(() => new Message { Name = "Hello" }.Visit(this));
            Assert.Throws<ArgumentException>(() => new Message().Visit(this));
            // A name Visit knows but no body gives NullReferenceException, not ArgumentException.
            Assert.Throws<NullReferenceException>(() => new Message { Name = "Update" }.Visit(this));
            Assert.Empty(accepted);
        }
    }
}
