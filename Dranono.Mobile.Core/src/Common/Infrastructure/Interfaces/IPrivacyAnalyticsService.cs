/*
 * Declares how an analytics privacy choice is offered as IntegerValuePair options and saved, and
 * how it is read back either as a pair or as an AnalyticsPreference.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Core.Common.Infrastructure.Interfaces
{
    public interface IPrivacyAnalyticsService
    {
        List<IntegerValuePair> PreferencePairList { get; }
        void SavePreference(IntegerValuePair valuePair);
        IntegerValuePair GetSavedPreference();
        AnalyticsPreference GetSavedPreferenceAsType();
    }
}

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public enum AnalyticsPreference
    {
        /// <summary>
        /// Values are fixed at 0 and 1 so that they line up with the integer in the saved pair.
        /// </summary>
        Off = 0,
        Basic = 1
    }
}
