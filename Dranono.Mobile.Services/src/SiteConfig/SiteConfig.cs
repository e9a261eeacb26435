/*
 * Exposes site-wide settings by asking the injected provider for each value by key whenever a
 * property is read, so nothing is cached here and a changed provider value shows on the next
 * access. Strings, flags, a nullable date and decrypted values each go through a matching typed
 * accessor on the provider. The three tenancy fees are fixed constants that never touch the
 * provider.
 */
namespace Dranono.Mobile.Services.SiteConfig
{
    using System;
    using Interfaces;

    internal class SiteConfig : ISiteConfig
    {
        /// <summary>
        /// This is the only source of configurable values. It is assigned once in the constructor
        /// and every key-based property dereferences it, so a null provider fails on the first
        /// property read, not at construction.
        /// </summary>
        private readonly Interfaces.ISiteConfigProvider _siteConfigProvider;
        /// <summary>
        /// These fees are compile-time constants rather than provider keys, so changing them needs
        /// a rebuild. AdminFeeForCompanyLet, InventoryFee and InventoryFee4Plus just return them.
        /// </summary>
        private const double TenancyCompanyAdminFee = 90;
        private const double TenancyInventoryFee = 90;
        private const double TenancyInventory4PlusFee = 120;

        public SiteConfig(Interfaces.ISiteConfigProvider siteConfigProvider)
        {
            _siteConfigProvider = siteConfigProvider;
        }

        public string BaseUrl => "https://" + _siteConfigProvider.ValueAsString("UKDomain") + "/";

        public string BaseDomain => BaseUrl.Replace("https://", string.Empty).Replace("www.", string.Empty);

        public string ApiUrl => _siteConfigProvider.ValueAsString("UKApiUrl");

        public string MinimumVersion => _siteConfigProvider.ValueAsString("MinimumVersion");

        public string RecommendedVersion => _siteConfigProvider.ValueAsString("RecommendedVersion");

        public DateTime? ResetReviewDateFrom => _siteConfigProvider.ValueAsNullableDateTime("ResetReviewDateFrom");

        public string PublicAssetsRoot => _siteConfigProvider.ValueAsString("PublicAssetsRoot");

        public string CallCentrePhoneNumber => _siteConfigProvider.ValueAsString("UKCallCentrePhoneNumber");

        public string PostSalesSupportPhoneNumber => _siteConfigProvider.ValueAsString("UKPostSalesSupportPhoneNumber");

        public string LettingsPhoneNumber => _siteConfigProvider.ValueAsString("UKLettingsPhoneNumber");

        public string ValuationsPhoneNumber => _siteConfigProvider.ValueAsString("UKValuationsPhoneNumber");

        public string ConveyancingSaleTeamPhoneNumber => _siteConfigProvider.ValueAsString("UKConveyancingSaleTeamPhoneNumber");

        public string AppTeamEmailAddress => _siteConfigProvider.ValueAsString("AppTeamEmailAddress");

        public string ConveyancingSaleTeamEmailAddress => _siteConfigProvider.ValueAsString("UKConveyancingSaleTeamEmailAddress");

        public string HomeBackground => _siteConfigProvider.ValueAsString("UKAppBackground");

        public bool ControlBuyerConveyancingOptions => _siteConfigProvider.ValueAsBool("ControlBuyerConveyancingOptions");

        public bool EnableGlobalSearch => _siteConfigProvider.ValueAsBool("UKEnableGlobalSearch");

        public bool EnablePriceChangeRequest => _siteConfigProvider.ValueAsBool("EnablePriceChangeRequest");

        public bool EnablePreChristmasText => _siteConfigProvider.ValueAsBool("EnablePreChristmasText");

        public double AdminFeeForCompanyLet => TenancyCompanyAdminFee;

        public double InventoryFee => TenancyInventoryFee;

        public double InventoryFee4Plus => TenancyInventory4PlusFee;

        /// <summary>
        /// These three read opaque keys through the provider's decrypting accessor, so their stored
        /// values are held in encrypted form.
        /// </summary>
        public string GoogleAPIKey => _siteConfigProvider.ValueAsDecryptedString("k1");

        public string PropMixAPIKey => _siteConfigProvider.ValueAsDecryptedString("k2");

        public string HashKey => _siteConfigProvider.ValueAsDecryptedString("k3");

        public bool EnableSearchSurvey => _siteConfigProvider.ValueAsBool("EnableSearchSurvey");

        public string HomePageSurveyUrl => _siteConfigProvider.ValueAsString("HomePageSurveyUrl");

        public bool EnableOPsModelChange => _siteConfigProvider.ValueAsBool("EnableOPsModelChange");

        public bool IsMobileAppBlocked => _siteConfigProvider.ValueAsBool("IsMobileAppBlocked");
    }
}
