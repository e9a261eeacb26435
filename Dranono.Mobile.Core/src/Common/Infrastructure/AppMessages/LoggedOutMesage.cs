/*
 * Counterpart to LoggedInMessage with the same base and constructor shape, so it also carries a
 * LoggedInUserModel.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    using Dranono.Mobile.Services.Common.Models.Domain;

    public class LoggedOutMesage : BaseLoggedMessage
    {
        public LoggedOutMesage(object sender, LoggedInUserModel model)
            : base(sender, model)
        {
        }
    }
}
