/*
 * App-wide configuration returned by the service: version thresholds, contact numbers and
 * addresses, API and asset locations, and feature switches. No property carries a JsonProperty
 * attribute, so each binds to the JSON key of the same name.
 */
using System;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class AppConfigurationResponseModel
    {
        /// <summary>
        /// Versions are kept as strings, so comparing them against the installed version is left to
        /// the caller.
        /// </summary>
        public string MinimumVersion { get; set; }
        public string RecommendedVersion { get; set; }
        public string AppTeamEmailAddress { get; set; }
        /// <summary>
        /// It is nullable, so a missing value stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? ResetReviewDateFrom { get; set; }

        public string PublicAssetsRoot { get; set; }
        public string k1 { get; set; }
        public string k3 { get; set; }

        public string UKDomain { get; set; }
        public string UKApiUrl { get; set; }
        public string UKAppBackground { get; set; }
        public string UKCallCentrePhoneNumber { get; set; }
        public string UKPostSalesSupportPhoneNumber { get; set; }
        public string UKValuationsPhoneNumber { get; set; }
        public string UKLettingsPhoneNumber { get; set; }
        public string UKConveyancingSaleTeamPhoneNumber { get; set; }
        public string UKConveyancingSaleTeamEmailAddress { get; set; }
        public bool ControlBuyerConveyancingOptions { get; set; }
        public bool UKEnableVirtualTours { get;  set; }
        public bool UKEnableGlobalSearch { get; set; }
        public bool EnablePriceChangeRequest { get; set; }
        public bool EnablePreChristmasText { get; set; }
        public bool EnableSearchSurvey { get; set; }
        public string HomePageSurveyUrl { get; set; }

        public bool EnableOPsModelChange { get; set; }
        public bool IsMobileAppBlocked { get; set; }

    }
}
