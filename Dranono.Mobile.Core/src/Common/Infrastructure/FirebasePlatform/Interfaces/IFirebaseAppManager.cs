/*
 * Exposes a Firebase token, a sender id and the number of apps.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.FirebasePlatform.Interfaces
{
    public interface IFirebaseAppManager
    {
        string Token { get; }
        string SenderId { get; }
        int AppsCount { get; }
    }
}
