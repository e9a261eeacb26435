/*
 * MvvmCross messenger message carrying a logged-in user model, set at construction and read-only
 * for subscribers.
 */
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    public class BaseLoggedMessage : MvxMessage
    {
        public LoggedInUserModel UserModel { get; private set; }

        public BaseLoggedMessage(object sender, LoggedInUserModel model)
            : base(sender)
        {
            this.UserModel = model;
        }
    }
}
