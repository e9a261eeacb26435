/*
 * Payload-free MvvmCross messenger message; subscribers react to its type, and only the sender is
 * attached.
 */
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    public class NotificationsUpdatedMessage : MvxMessage
    {
        public NotificationsUpdatedMessage(object sender)
            : base(sender)
        {
        }
    }
}
