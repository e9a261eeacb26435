/*
 * Payload-free messenger message; subscribers react to its type, and only the sender is attached.
 */
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    public class RefreshMyPropertyMessage : MvxMessage
    {
        public RefreshMyPropertyMessage(object sender)
            : base(sender)
        {
        }
    }
}
