/*
 * Wraps Xamarin.Essentials connectivity to report internet access, list active connection profiles
 * as strings and forward connectivity change events to one stored callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Common.Services
{
    public class ConnectivityService : IConnectivityService
    {
        private Action _connectivityChangedCallback;

        public bool IsInternetConnected()
        {
            return Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        public IEnumerable<string> GetConnectionTypes()
        {
            // The Select is lazy, so the profiles are read when the result is enumerated.
            return Xamarin.Essentials.Connectivity.ConnectionProfiles.Select(x => x.ToString());
        }

        public void SubscribeConnectivityChanged(Action callbackAction)
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged += ConnectivityChanged;
            // Only the latest callback is kept. Unsubscribing detaches the event handler but
            // leaves the stored callback in place.
            _connectivityChangedCallback = callbackAction;
        }

        public void UnsubscribeConnectivityChanged()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged -= ConnectivityChanged;
        }

        private void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            _connectivityChangedCallback?.Invoke();
        }
    }
}
