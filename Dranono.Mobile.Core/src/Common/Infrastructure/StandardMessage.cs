/*
 * A message for the MvvmCross messenger that records its sender and carries a string identifier,
 * so subscribers can tell one message from another.
 */
using MvvmCross.Plugin.Messenger;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class StandardMessage<T> : MvxMessage
    {
        public string FormsMessageIdentifier { get; private set; }

        public StandardMessage(T sender, string formsMessageIdentifier)
            : base(sender)
        {
            FormsMessageIdentifier = formsMessageIdentifier;
        }
    }
}
