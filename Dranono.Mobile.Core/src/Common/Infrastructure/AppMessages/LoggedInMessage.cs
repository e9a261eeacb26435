/*
 * Message type with no members of its own; it hands its sender and user model unchanged to
 * BaseLoggedMessage.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    using Dranono.Mobile.Services.Common.Models.Domain;

    public class LoggedInMessage : BaseLoggedMessage
    {
        public LoggedInMessage(object sender, LoggedInUserModel model)
            : base(sender, model)
        {
        }
    }
}
