/*
 * Messenger signal that a retrying request has finished, carrying only its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Services.Common.AppMessages
{
    public class RetryingRequestEndedMessage : MvxMessage
    {
        public RetryingRequestEndedMessage(object sender) : base(sender)
        { }
    }
}
