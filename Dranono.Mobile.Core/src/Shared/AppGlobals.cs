using System.Collections.Generic;
using Dranono.Mobile.Services;
using Xamarin.Forms;

namespace Dranono.Mobile.Shared
{
    /// <summary>
    /// App-wide state: demo mode and the developer flags, whether start-up has finished, and the
    /// last page size laid out.
    /// </summary>
    public static class AppGlobals
    {
        public const string PbErrorPlaceholderImage = "placeholder_error";
        public const string PbLoadingPlaceHolderImage = "placeholder_loading";

        /// <summary>
        /// Kept in the services' flag, so both layers see the same mode.
        /// </summary>
        public static bool EnableDemoMode
        {
            get => ServiceGlobals.EnableDemoMode;
            set => ServiceGlobals.EnableDemoMode = value;
        }

        public static bool IsInitialised { get; set; }

        public static bool QaEnvironmentEnabled { get; set; }

        public static bool EnableDiary { get; set; }

        public static Size ScreenSize { get; set; }

        /// <summary>
        /// The flags above as tracking properties, a new dictionary on each call. With debugOnly
        /// they are given only in a debug build, and null otherwise.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(bool debugOnly = false)
        {
#if !DEBUG
            if (debugOnly)
                return null;
#endif
            return new Dictionary<string, string>
            {
                {nameof(EnableDemoMode), EnableDemoMode.ToString()},
                {nameof(QaEnvironmentEnabled), QaEnvironmentEnabled.ToString()},
                {nameof(EnableDiary), EnableDiary.ToString()},
                {nameof(IsInitialised), IsInitialised.ToString()}
            };
        }
    }
}
