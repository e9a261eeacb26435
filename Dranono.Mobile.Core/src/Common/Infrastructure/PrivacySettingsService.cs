/*
 * Converts the stored analytics flag to and from two choices, Off and Basic, given as
 * IntegerValuePair items. The constructor pairs 0 with Off and 1 with Basic. GetSavedPreference
 * returns those same list instances by index, so a caller that compares by reference finds a match
 * in PreferencePairList.
 */
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Services.Common.Models;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class PrivacySettingsService : IPrivacyAnalyticsService
    {
        readonly IPreferencesProvider _preferencesProvider;
        public List<IntegerValuePair> PreferencePairList { get; private set; }

        public PrivacySettingsService(IPreferencesProvider preferencesProvider)
        {
            _preferencesProvider = preferencesProvider;
            PreferencePairList = new List<IntegerValuePair>()
            {
                new IntegerValuePair(0, Enum.GetName(typeof(AnalyticsPreference), AnalyticsPreference.Off)),
                new IntegerValuePair(1, Enum.GetName(typeof(AnalyticsPreference), AnalyticsPreference.Basic))
            };
        }

        public void SavePreference(IntegerValuePair valuePair)
        {
            if (valuePair == null)
                throw new ArgumentNullException(nameof(valuePair));
            // Only a Value of 1 turns analytics on; any other number, such as 0 or 2, saves false.
            var setting = valuePair.Value == 1 ? true : false;
            _preferencesProvider.SetAnalyticsEnabled(setting);
        }

        public IntegerValuePair GetSavedPreference()
        {
            var saved = _preferencesProvider.GetAnalyticsEnabled();
            if (!saved)
                return PreferencePairList[0];

            return PreferencePairList[1];
        }

        public AnalyticsPreference GetSavedPreferenceAsType()
        {
            var saved = _preferencesProvider.GetAnalyticsEnabled();
            // This reads the same flag as GetSavedPreference, so both getters report the same
            // choice for a given stored value.
            if (!saved)
                return AnalyticsPreference.Off;

            return AnalyticsPreference.Basic;
        }
    }
}
