using System;

namespace Websockets
{
    /// <summary>
    /// Replacement for Websockets.Pcl (not served here): one client connection and its events.
    /// </summary>
    public interface IWebSocketConnection
    {
        event Action OnOpened;
        event Action OnClosed;
        event Action<string> OnError;
        event Action<string> OnMessage;

        void Open(string url);
        void Close();
        void Send(string message);
    }
}
