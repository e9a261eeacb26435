/*
 * Stores the analytics opt-in flag in Xamarin.Essentials Preferences under a single fixed key.
 */
using System;
using String = System.String;
using Xamarin.Essentials;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class PreferencesProvider : IPreferencesProvider
    {
        const string AnalyticsEnabledKey = "AnalyticsEnabled";

        public void SetAnalyticsEnabled(bool value)
        {
            Preferences.Set(AnalyticsEnabledKey, value);
        }

        public bool GetAnalyticsEnabled()
        {
            // Until a value has been saved, the default of true counts analytics as enabled.
            return Preferences.Get(AnalyticsEnabledKey, true);
        }
    }
}
