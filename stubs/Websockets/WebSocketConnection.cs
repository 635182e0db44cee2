using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Websockets
{
    /// <summary>
    /// Replacement for Websockets.Pcl (not served here), handing on to ClientWebSocket. Each Open
    /// starts a fresh socket whose life ends in exactly one OnError (connect failed or socket broke)
    /// or one OnClosed (closed by either side).
    /// </summary>
    public class WebSocketConnection : IWebSocketConnection
    {
        private readonly object sendLock = new object();
        private ClientWebSocket socket;

        public event Action OnOpened;
        public event Action OnClosed;
        public event Action<string> OnError;
        public event Action<string> OnMessage;

        public void Open(string url)
        {
            var uri = new UriBuilder(url);
            if (uri.Scheme == Uri.UriSchemeHttp)
                uri.Scheme = "ws";
            else if (uri.Scheme == Uri.UriSchemeHttps)
                uri.Scheme = "wss";

            socket = new ClientWebSocket();
            Task.Run(() => Run(socket, uri.Uri));
        }

        private async Task Run(ClientWebSocket webSocket, Uri uri)
        {
            try
            {
                await webSocket.ConnectAsync(uri, CancellationToken.None);
            }
            catch (Exception e)
            {
                webSocket.Dispose();
                OnError?.Invoke(e.Message);
                return;
            }

            OnOpened?.Invoke();

            var buffer = new byte[8192];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (webSocket.State == WebSocketState.CloseReceived)
                            await webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        break;
                    }

                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        var text = Encoding.UTF8.GetString(message.ToArray());
                        message.SetLength(0);
                        if (result.MessageType == WebSocketMessageType.Text)
                            OnMessage?.Invoke(text);
                    }
                }
            }
            catch (Exception e)
            {
                webSocket.Dispose();
                OnError?.Invoke(e.Message);
                return;
            }

            webSocket.Dispose();
            OnClosed?.Invoke();
        }

        public void Close()
        {
            socket?.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
        }

        public void Send(string message)
        {
            var bytes = Encoding.UTF8.GetBytes(message);
            lock (sendLock)
            {
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }
    }
}
