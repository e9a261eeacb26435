/*
 * Enum with two values, Incoming and Outgoing, selecting a message type.
 */
namespace Dranono.Mobile.Droid.Controls.Enums
{
    public enum MessageType
    {
        Incoming, Outgoing
    }
}
