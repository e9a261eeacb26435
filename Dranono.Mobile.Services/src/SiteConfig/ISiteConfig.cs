/*
 * Read-only view of site-wide settings: URLs, version thresholds, contact numbers and emails,
 * feature switches, fees and keys. Every member is get-only, so nothing in this contract can
 * change a value.
 */
using System;

namespace Dranono.Mobile.Services.SiteConfig
{
    public interface ISiteConfig
    {
        string BaseUrl { get; }
        string BaseDomain { get; }
        string ApiUrl { get; }
        /// <summary>
        /// The versions are plain strings, so comparing them with the app's own version needs
        /// parsing first; a plain text comparison would put 10.0 before 9.0.
        /// </summary>
        string MinimumVersion { get; }
        string RecommendedVersion { get; }
        /// <summary>
        /// This date is nullable, so callers must handle a missing reset date.
        /// </summary>
        DateTime? ResetReviewDateFrom { get; }
        string PublicAssetsRoot { get; }
        string CallCentrePhoneNumber { get; }
        string PostSalesSupportPhoneNumber { get; }
        string LettingsPhoneNumber { get; }
        string ValuationsPhoneNumber { get; }
        string ConveyancingSaleTeamPhoneNumber { get; }
        string AppTeamEmailAddress { get; }
        string ConveyancingSaleTeamEmailAddress { get; }
        bool ControlBuyerConveyancingOptions { get; }
        bool EnablePriceChangeRequest { get; }
        bool EnablePreChristmasText { get; }
        bool EnableSearchSurvey { get; }
        string HomePageSurveyUrl { get; }
        bool EnableOPsModelChange { get; }
        bool IsMobileAppBlocked { get; }
        double AdminFeeForCompanyLet { get; }
        double InventoryFee { get; }
        double InventoryFee4Plus { get; }
        string GoogleAPIKey { get; }
        string PropMixAPIKey { get; }
        string HashKey { get; }
    }
}
