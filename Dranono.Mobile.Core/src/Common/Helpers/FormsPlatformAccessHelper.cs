/*
 * Asks the platform access service, if MvvmCross has one registered, to make sure FFImageLoading
 * is initialised; otherwise it does nothing.
 */
using MvvmCross;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;

namespace Dranono.Mobile.Core.Common.Helpers
{
    public static class FormsPlatformAccessHelper
    {
        public static void EnsureFFImageLoadingInitialized()
        {
            if (Mvx.IoCProvider.TryResolve(out IFormsPlatformAccessService appService))
            {
                appService.EnsureFFImageLoadingInitialized();
            }
        }
    }
}
