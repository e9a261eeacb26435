// Stand-in for the Android EventTrackerService (Firebase Analytics and Crashlytics): the events,
// exceptions and user properties go to the host's log file instead, while tracking is enabled.
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dranono.Mobile.Services.Common.Services;

namespace Dranono.Mobile.Droid.Services
{
    public class EventTrackerService : BaseEventTrackerService
    {
        private static readonly ILogger Logger = LogManager.GetLogger("EventTracker");
        private static bool _enabled;

        /// <summary>
        /// The activity the splash screen hands over; kept, as Firebase would, but never used here.
        /// </summary>
        public static object CurrentActivity { get; set; }

        /// <summary>
        /// Called once by Setup: whether analytics are collected, from the user's stored preference.
        /// </summary>
        public static void Init(object activity, bool analyticsEnabled)
        {
            if (activity != null)
                CurrentActivity = activity;
            _enabled = analyticsEnabled;
        }

        public override void TrackEvent(string eventName, Dictionary<string, string> extraData = null)
            => Log($"event {eventName}{Format(extraData)}");

        public override void TrackException(Exception ex, Dictionary<string, string> properties)
            => Log($"exception {ex}{Format(properties)}");

        public override void TrackNavigation(string screenTitle, string screenClassName)
            => Log($"screen {screenTitle} ({screenClassName})");

        public override void DisableTracking() => _enabled = false;

        public override void EnableTracking() => _enabled = true;

        protected override void SetUserProperty(string key, string value) => Log($"user property {key}={value}");

        protected override void SetUserId(string value) => Log($"user id {value}");

        private static void Log(string message)
        {
            if (_enabled)
                Logger.Info(message);
        }

        private static string Format(Dictionary<string, string> data)
            => data == null ? "" : " " + string.Join(", ", data.Select(pair => $"{pair.Key}={pair.Value}"));
    }
}
