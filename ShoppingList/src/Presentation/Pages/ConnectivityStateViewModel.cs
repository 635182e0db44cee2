/*
 * Exposes the comms client's connection state as a bindable "Connected" or "Disconnected" string.
 * The status is set from the client's current state at construction. It is then refreshed on each
 * IsConnectedChanged event until Dispose detaches the handler.
 */
using System;
using ShoppingList.Presentation.Framework;
using ShoppingList.Services.Comms;

namespace ShoppingList.Presentation.Pages
{
    public class ConnectivityStateViewModel : ViewModel, IDisposable
    {
        private readonly CommsClient commsClient;

        private string _connectivityStatus;
        public string ConnectivityStatus
        {
            get
            {
                return _connectivityStatus;
            }
            private set
            {
                SetAndNotify(ref _connectivityStatus, value);
            }
        }

        public ConnectivityStateViewModel(CommsClient commsClient)
        {
            this.commsClient = commsClient;

            this.commsClient.IsConnectedChanged += IsConnectedChanged;
            // Seeding from IsConnected gives the right text before any change event has fired.
            UpdateConnectivityStatus(this.commsClient.IsConnected);
        }

        private void IsConnectedChanged(object sender, CommsClientIsConnectedChangedEventArgs e)
        {
            UpdateConnectivityStatus(e.IsConnected);
        }

        private void UpdateConnectivityStatus(bool isConnected)
        {
            ConnectivityStatus = isConnected ? "Connected" : "Disconnected";
        }

        public void Dispose()
        {
            // Without this, the client's event keeps a reference to this view model, which would
            // go on updating after its view is gone.
            commsClient.IsConnectedChanged -= IsConnectedChanged;
        }
    }
}
