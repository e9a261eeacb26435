/*
 * Messenger message reporting a connectivity change, with an online flag fixed when the message is
 * created.
 */
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    public class ConnectivityChangedMessage : MvxMessage
    {
        public ConnectivityChangedMessage(object sender, bool isOnLine) : base(sender)
        {
            this.IsOnline = isOnLine;
        }

        public bool IsOnline { get; private set; }
    }
}
