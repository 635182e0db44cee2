using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ShoppingList.Contracts;

namespace HouseholdServer
{
    /// <summary>
    /// One app's connection: it joins a household with Connect and then sends its updates.
    /// </summary>
    public class HouseholdConnection : IMessageVisitor
    {
        private readonly WebSocket socket;
        private readonly ConcurrentDictionary<string, Household> households;
        private Household household;

        public HouseholdConnection(WebSocket socket, ConcurrentDictionary<string, Household> households)
        {
            this.socket = socket;
            this.households = households;
        }

        /// <summary>
        /// Receives until the app closes or the server stops, which aborts the connection.
        /// </summary>
        public async Task Run(CancellationToken stopping)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), stopping);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        return;
                    }

                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        JsonConvert.DeserializeObject<Message>(Encoding.UTF8.GetString(message.ToArray())).Visit(this);
                        message.SetLength(0);
                    }
                }
            }
            catch (WebSocketException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                household?.Leave(this);
            }
        }

        /// <summary>
        /// Sends one push; the household calls it under its lock, so pushes go out in version order.
        /// </summary>
        public void Send(UpdatesPushMessage push)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Message.Create(push)));
            try
            {
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (WebSocketException)
            {
            }
        }

        public void Accept(ConnectMessage msg)
        {
            household?.Leave(this);
            household = households.GetOrAdd(msg.HouseholdKey ?? string.Empty, _ => new Household());
            household.Connect(this, msg);
        }

        public void Accept(UpdatesMessage msg)
        {
            if (household == null)
                throw new InvalidOperationException("Update before Connect");
            household.Update(msg);
        }

        public void Accept(UpdatesPushMessage msg)
        {
            throw new NotSupportedException("Only the server pushes");
        }
    }
}
