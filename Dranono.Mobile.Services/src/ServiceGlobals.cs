/*
 * Process-wide state shared across the services layer: a demo-mode flag, its binding name, and a
 * lazily cached connectivity service.
 */
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Services
{
    public static class ServiceGlobals
    {
        public const string DEMO_BINDING_NAME = "DEMOMODE";

        public static bool EnableDemoMode;

        private static IConnectivityService _connectivityService;

        public static bool IsInternetConnected()
        {
            // Resolved from the IoC container on the first call and cached afterwards, so the
            // container must be set up before this is first used.
            if (_connectivityService == null)
                _connectivityService = IoC.Container.Get<IConnectivityService>();

            return _connectivityService.IsInternetConnected();
        }

    }
}
