/*
 * Wraps a websocket connection that stays open only while the app says it is awake, and reconnects
 * after closes and errors. Connection callbacks are posted to the synchronization context captured
 * at construction, or run inline when there is none, so state changes and both events happen on
 * that context. SetIsAppAwake either opens the connection through ConnectIfAppropriate or closes
 * it. UpdateIsConnected records each new state and, after a disconnect, waits 1 second for each of
 * the first nine retries and 10 seconds after that before it tries again. The counter resets once
 * a connection opens.
 */
using System;
using System.Threading.Tasks;
using Websockets;
using Newtonsoft.Json;
using System.Threading;

namespace ShoppingList.Services.Comms
{
    public class CommsClientIsConnectedChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; }

        public CommsClientIsConnectedChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public string Message { get; }

        public MessageReceivedEventArgs(string message)
        {
            Message = message;
        }
    }

    public class CommsClient
    {
        /// <summary>
        /// Captured from the thread that constructs the client; null there means callbacks run on
        /// whatever thread the socket raises them.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;
        private readonly IWebSocketConnection connection;
        private readonly string host;
        /// <summary>
        /// Counts disconnects since the last successful open and picks the retry delay.
        /// </summary>
        private int retryCount;
        private bool isAppAwake;
        /// <summary>
        /// Set while an open is under way, so repeated wake calls don't start a second open;
        /// cleared by any open, close or error outcome.
        /// </summary>
        private bool isOpening;
        /// <summary>
        /// Makes sure only one retry delay is pending, however many close and error callbacks one
        /// failure raises.
        /// </summary>
        private bool isRetryWaiting;

        public event EventHandler<CommsClientIsConnectedChangedEventArgs> IsConnectedChanged;

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public bool IsConnected { get; private set; }

        public CommsClient(string host)
        {
            this.host = host;
            connection = WebSocketFactory.Create();
            connection.OnOpened += Opened;
            connection.OnClosed += Closed;
            connection.OnError += Error;
            connection.OnMessage += Message;
        }

        public void SetIsAppAwake(bool isAppAwake)
        {
            this.isAppAwake = isAppAwake;
            if (this.isAppAwake)
            {
                ConnectIfAppropriate();
            }
            else
            {
                // Closing raises Closed, which starts a retry delay, but ConnectIfAppropriate sees
                // the app asleep and does not reopen.
                if (IsConnected)
                {
                    connection.Close();
                }
            }
        }

        private void ConnectIfAppropriate()
        {
            if (!IsConnected && !isOpening && isAppAwake)
            {
                isOpening = true;
                connection.Open(host);
            }
        }

        void Opened() => Invoke(_ => UpdateIsConnected(true), null);

        void Closed() => Invoke(_ => UpdateIsConnected(false), null);

        void Error(string error) => Invoke(_ => UpdateIsConnected(false), null);

        /// <summary>
        /// The message travels as the callback state and is cast back, so the posted callback does
        /// not capture the string.
        /// </summary>
        void Message(string message) => Invoke(_ => MessageReceived?.Invoke(this, new MessageReceivedEventArgs((string)_)), message);

        /// <summary>
        /// Goes straight to the connection without checking IsConnected or using the
        /// synchronization context.
        /// </summary>
        public void Send(string message) => connection.Send(message);

        /// <summary>
        /// Runs on every close or error, even when the state does not change; one retry waits at a
        /// time, however many close and error events a failure raises.
        /// </summary>
        private async void UpdateIsConnected(bool isOpen)
        {
            // Cleared on every outcome, so a later ConnectIfAppropriate can start a new open.
            isOpening = false;
            if (IsConnected != isOpen)
            {
                IsConnected = isOpen;
                IsConnectedChanged?.Invoke(this, new CommsClientIsConnectedChangedEventArgs(isOpen));
            }

            if (!isOpen)
            {
                if (isRetryWaiting)
                    return;
                isRetryWaiting = true;
                retryCount++;
                // Example: the first through ninth consecutive failures wait 1 second each, and
                // the tenth and later ones wait 10 seconds.
                if (retryCount < 10)
                {
                    await Task.Delay(1000);
                }
                else
                {
                    await Task.Delay(10000);
                }
                isRetryWaiting = false;
                // Reconnects only if still disconnected, not already opening and awake, checked
                // after the delay.
                ConnectIfAppropriate();
            }
            else
            {
                // A successful open resets the backoff, so the next failure waits 1 second again.
                retryCount = 0;
            }
        }

        void Invoke(SendOrPostCallback callback, object state)
        {
            if (synchronizationContext == null)
            {
                callback(state);
            }
            else
            {
                // Post queues the callback and returns at once, so events are raised later on the
                // captured context.
                synchronizationContext.Post(callback, state);
            }
        }
    }
}
