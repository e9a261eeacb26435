/*
 * Switchable on-device message log that can be copied out to the clipboard.
 */
namespace Dranono.Mobile.Services.Common.Interfaces
{
    public interface ILocalLoggingService
    {
        bool LocalCollectionEnabled { get; set; }

        void LogMessage(string message);

        bool TransferMessagesToClipboard();
    }
}
