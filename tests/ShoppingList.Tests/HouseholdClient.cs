/*
 * Opens a websocket from the test side and joins the household named "test" with the given items.
 * Every Message is sent as one UTF-8 JSON text frame. NextPush reads one frame and visits it, and
 * Accept(UpdatesPushMessage) stores the body in the shared push field that NextPush then returns.
 * Connect must be called before Send or NextPush.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ShoppingList.Contracts;

namespace ShoppingList.Tests
{
    /// <summary>
    /// Another connection of the household, made by hand: it joins with Connect, sends updates
    /// and reads the pushes it gets.
    /// </summary>
    public sealed class HouseholdClient : IMessageVisitor
    {
        private readonly ClientWebSocket socket = new ClientWebSocket();
        /// <summary>
        /// Written only by Accept(UpdatesPushMessage) while NextPush visits a frame, then returned
        /// by NextPush.
        /// </summary>
        private UpdatesPushMessage push;

        public static async Task<HouseholdClient> Connect(string address, params ShoppingItemMessage[] items)
        {
            var client = new HouseholdClient();
            await client.socket.ConnectAsync(new Uri(address), CancellationToken.None);
            await client.Send(Message.Create(new ConnectMessage { HouseholdKey = "test", Items = new List<ShoppingItemMessage>(items) }));
            return client;
        }

        public Task Send(Message message) =>
            socket.SendAsync(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message)), WebSocketMessageType.Text, true, CancellationToken.None);

        public async Task<UpdatesPushMessage> NextPush()
        {
            // A single receive into a 64 KiB buffer; only the result.Count bytes that arrived are
            // decoded.
            var buffer = new byte[65536];
            // The 10-second token makes a push that never arrives fail the test instead of hanging
            // it.
            var result = await socket.ReceiveAsync(buffer, new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
            JsonConvert.DeserializeObject<Message>(Encoding.UTF8.GetString(buffer, 0, result.Count)).Visit(this);
            return push;
        }

        /// <summary>
        /// This side only expects pushes, so a Connect or Updates frame makes NextPush throw.
        /// </summary>
        public void Accept(ConnectMessage msg) => throw new NotSupportedException();

        public void Accept(UpdatesMessage msg) => throw new NotSupportedException();

        public void Accept(UpdatesPushMessage msg) => push = msg;
    }
}
