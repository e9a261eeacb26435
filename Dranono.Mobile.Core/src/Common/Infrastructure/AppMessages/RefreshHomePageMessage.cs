/*
 * Messenger message carrying a UserHomePage value, set once at construction, so subscribers know
 * which home page the refresh targets.
 */
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Core.Common.Infrastructure.HomePages;

namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    public class RefreshHomePageMessage : MvxMessage
    {
        public UserHomePage UserHomePage { get; private set; }

        public RefreshHomePageMessage(object sender, UserHomePage userHomePage)
            : base(sender)
        {
            UserHomePage = userHomePage;
        }
    }
}
