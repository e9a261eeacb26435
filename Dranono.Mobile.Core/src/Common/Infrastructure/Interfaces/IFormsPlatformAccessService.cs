/*
 * Lets shared code ask the platform layer to make sure FFImageLoading is initialized.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    public interface IFormsPlatformAccessService
    {
        void EnsureFFImageLoadingInitialized();
    }
}
