/*
 * Builds serialized HTTP options for scheduling requests that a user starts, using the site's base
 * domain.
 */
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.SiteConfig;

using MvvmCross;

namespace Dranono.Mobile.Services.Diary.Services
{
    public static class DiaryServiceOptionsHelper
    {
        /// <summary>
        /// Resolved once, when the class is first used, so ISiteConfig must already be registered
        /// with MvvmCross.
        /// </summary>
        private static readonly ISiteConfig siteConfig = Mvx.IoCProvider.Resolve<ISiteConfig>();

        private const string SchedulingDomain = "scheduling";

        #region POST VALUES AS HttpServiceOptions

        /// <summary>
        /// A new options object is serialized on every read. BaseDomain is joined directly to
        /// "scheduling" with no separator between them.
        /// </summary>
        public static string UserTaskJson => new HttpServiceOptions
        {
            ClientType = HttpClientType.PbClient,
            BaseUrl = $"https://{siteConfig.BaseDomain}{SchedulingDomain}",
            RequestTaskType = HttpRequestTaskType.UserInitialised
        }.ToJson();

        #endregion POST VALUES AS HttpServiceOptions

    }
}
