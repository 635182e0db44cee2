namespace Websockets
{
    /// <summary>
    /// Replacement for Websockets.Pcl (not served here).
    /// </summary>
    public static class WebSocketFactory
    {
        public static IWebSocketConnection Create()
        {
            return new WebSocketConnection();
        }
    }
}
