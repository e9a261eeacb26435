/*
 * Messenger message carrying an ISiteConfig instance, set at construction and read-only for
 * subscribers.
 */
using MvvmCross.Plugin.Messenger;
using Dranono.Mobile.Services.SiteConfig;


namespace Dranono.Mobile.Core.Common.Infrastructure.AppMessages
{
    public class SiteConfigUpdatedMessage : MvxMessage
    {
        public SiteConfigUpdatedMessage(object sender, ISiteConfig config)
            : base(sender)
        {
            this.Config = config;
        }

        public ISiteConfig Config { get; private set; }
    }
}
