/*
 * Read or unread state of a message, where Read is 0.
 */
namespace Dranono.Mobile.Services.Messaging.Enums
{
    public enum MessageState
    {
        Read, Unread
    }
}
