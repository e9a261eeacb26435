/*
 * Messenger signal that a request is being retried, carrying the sender and the RetryAttempt
 * describing that attempt.
 */
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Services.Common.Http.Policies;

namespace Dranono.Mobile.Services.Common.AppMessages
{
    public class RetryingRequestMessage : MvxMessage
    {
        public RetryAttempt Attempt { get; private set; }
        public RetryingRequestMessage(object sender, RetryAttempt attempt) : base(sender)
        {
            Attempt = attempt;
        }
    }
}
