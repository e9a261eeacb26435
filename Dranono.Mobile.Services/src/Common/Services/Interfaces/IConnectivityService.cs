/*
 * Reports internet access and connection types. Unsubscribing takes no argument, so it cannot
 * single out one callback.
 */
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IConnectivityService
    {
        bool IsInternetConnected();
        IEnumerable<string> GetConnectionTypes();
        void SubscribeConnectivityChanged(Action action);
        void UnsubscribeConnectivityChanged();
    }
}
