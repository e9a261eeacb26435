/*
 * Lists message states; Sending has the value 0 and is the default.
 */
namespace Dranono.Mobile.Core.Messaging.ViewModels
{
    public enum MessageItemViewModelStatus
    {
        Sending,
        Sent,
        Read,
        Error
    }
}
