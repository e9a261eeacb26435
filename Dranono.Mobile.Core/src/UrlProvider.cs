/*
 * Builds website URLs for in-app web views, mostly from the site configuration's base URL plus a
 * path, a "webview=true" flag and tracking tags naming the platform. A few static links are passed
 * through from the Website constants. For pre-active properties, the property's last completed
 * workflow step, together with two compliance flags and fields such as booking dates and
 * certificate type, selects either a seller page or a named status page under
 * properties/property/{id}. Both the device service and the site configuration are resolved from
 * the IoC container when the provider is constructed.
 */
using System;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.SiteConfig;
using Website = Dranono.Mobile.Core.Common.Utils.Urls.Website;

namespace Dranono.Mobile.Core
{
    public class UrlProvider : IUrlProvider
    {
        private readonly IDeviceService _deviceService;
        private readonly ISiteConfig _siteConfig;

        /// <summary>
        /// Rebuilt on each read, so the device check runs once per URL; the campaign value is "iOS"
        /// on iOS devices and "android" on every other platform.
        /// </summary>
        private string UrlAppTags => $"utm_source=dranono+app&utm_medium=app&utm_campaign={(_deviceService.IsiOS() ? "iOS" : "android")}";
        /// <summary>
        /// Joined directly to paths with no separator, so the configured base URL must end with a
        /// slash for the URLs below to be well formed.
        /// </summary>
        private string BaseUrl => _siteConfig.BaseUrl;

        /// <summary>
        /// Both services must be registered in the container before this provider is created, since
        /// they are fetched once here and kept.
        /// </summary>
        public UrlProvider()
        {
            _deviceService = IoC.Container.Get<IDeviceService>();
            _siteConfig = IoC.Container.Get<ISiteConfig>();
        }

        /// <summary>
        /// These links come from the static Website constants and carry no webview flag or tracking
        /// tags.
        /// </summary>
        public string WebsitePrivacyPolicy => Website.PrivacyPolicy;
        public string WebsiteTopTips => Website.TopTips;
        public string WebsiteAccountHome => Website.AccountHome;
        /// <summary>
        /// Built from Website.BaseUrl rather than the site configuration's BaseUrl used by the
        /// methods below.
        /// </summary>
        public string WebsiteLogin => $"{Website.BaseUrl}account/login";
        public string WebsiteFAQs => Website.FAQs;
        public string WebsiteHowDoesItWork => Website.HowDoesItWork;
        public string WebsiteTerms => Website.Terms;
        public string WebsiteBoostAppeal => Website.HowToBoostAppeal;
        public string WebsiteMortgageService => Website.MortgageService;

        public string WebsiteBookValuation => $"{BaseUrl}valuation-reason?webview=true&{UrlAppTags}";

        /// <summary>
        /// Example: propertyId 42 with the defaults gives
        /// "{BaseUrl}offers/sales/make-offer/42?webview=true&amp;" followed by the tracking tags.
        /// </summary>
        public string WebsiteMakeOffer(int propertyId, string offerType = "sales", string page = "make-offer")
        {
            return $"{BaseUrl}offers/{offerType}/{page}/{propertyId}?webview=true&{UrlAppTags}";
        }

        public string WebsiteManageOffer(int offerId, string offerType = "sales")
        {
            return $"{BaseUrl}offers/{offerType}/manage-offer/buyer/{offerId}?webview=true&{UrlAppTags}";
        }

        /// <summary>
        /// These negotiation and tenant pages are addressed through a "#!" fragment, so the offer
        /// or property id and the tags sit inside the fragment and are not part of the query string
        /// sent to the server.
        /// </summary>
        public string WebsiteOfferNegotiation(int offerId)
        {
            return $"{BaseUrl}seller/offers#!sellerNegotiation?offerId={offerId}&webview=true&{UrlAppTags}";
        }

        public string WebsiteLandlordOfferNegotiation(int offerId)
        {
            return $"{BaseUrl}seller#!landlordNegotiation?offerId={offerId}&webview=true&{UrlAppTags}";
        }

        public string WebsiteTenantOfferNegotiation(int offerId)
        {
            return $"{BaseUrl}seller#!tenantNegotiation?offerId={offerId}&webview=true&{UrlAppTags}";
        }

        public string WebsiteTenantMakeOffer(int propertyId)
        {
            return $"{BaseUrl}seller#!tenantOffer?propertyId={propertyId}&webview=true&{UrlAppTags}";
        }

        public string WebsiteInstructUs(int propertyId)
        {
            return $"{BaseUrl}instruct-products?propertyId={propertyId}&myPbNavigation=false&webview=true&{UrlAppTags}";
        }

        /// <summary>
        /// Steps that map to seller pages return at once; the rest only choose a status segment and
        /// fall through to the shared properties/property URL at the end.
        /// </summary>
        public string WebsitePreactiveProperties(PropertyPreactiveModel property, bool requiresOwnershipDetailsComplianceCheck = false, bool requiresDetailsComplianceCheck = false)
        {
            string preactiveIdentifier = "";
            switch (property.LastActionCompleted)
            {
                case WorkflowStepType.Created:
                case WorkflowStepType.FeeAccepted:
                case WorkflowStepType.ReverseFeeAccepted:
                case WorkflowStepType.FinalTermsAccepted:
                case WorkflowStepType.AdvertPaid:
                case WorkflowStepType.ReverseAdvertPaid:
                case WorkflowStepType.ListingServicePaid:
                case WorkflowStepType.ReverseListingServicePaid:
                    // For these early or payment steps, the page is chosen by the property type:
                    // "propertyLet" when ToLet is true, otherwise "propertySold".
                    return $"{BaseUrl}seller#!{(property.ToLet ? "propertyLet" : "propertySold")}?propertyId={property.Id}&webview=true&{UrlAppTags}";
                // A coming-soon property gets the preparing-advert status page; otherwise it goes
                // straight to the active property page.
                case WorkflowStepType.SwitchedToMSS:
                    if (property.ComingSoon)
                    {
                        preactiveIdentifier = "preparing-your-property-advert";
                    }
                    else
                    {
                        return $"{BaseUrl}seller#!activeProperty?propertyId={property.Id}&webview=true&{UrlAppTags}";
                    }
                    break;
                case WorkflowStepType.VendorAdvertLinkIssued:
                case WorkflowStepType.SwitchedToListingService:
                    return $"{BaseUrl}seller#!activeProperty?propertyId={property.Id}&webview=true&{UrlAppTags}";
                // The ownership compliance page takes precedence here; without that flag this step
                // shows the same status as a coming-soon MSS switch.
                case WorkflowStepType.BookExpert:
                    if (requiresOwnershipDetailsComplianceCheck)
                    {
                        return $"{BaseUrl}seller-compliance-information/{property.Id}?webview=true&{UrlAppTags}";
                    }

                    preactiveIdentifier = "preparing-your-property-advert";
                    break;
                case WorkflowStepType.ValuationCompleted:
                case WorkflowStepType.InstructCompleted:
                    // Checks run in order: ownership compliance first, then details confirmation,
                    // and only when neither flag is set is the ready-to-review status used.
                    if (requiresOwnershipDetailsComplianceCheck)
                    {
                        return $"{BaseUrl}seller-compliance-information/{property.Id}?webview=true&{UrlAppTags}";
                    }
                    if (requiresDetailsComplianceCheck)
                    {
                        return $"{BaseUrl}seller#!confirm-your-details?propertyId={property.Id}&webview=true&{UrlAppTags}";
                    }

                    preactiveIdentifier = "property-advert-ready-to-review";
                    break;
                case WorkflowStepType.AdvertAmended:
                    preactiveIdentifier = "amending-your-property-advert";
                    break;
                case WorkflowStepType.AnomaliesAccepted:
                    preactiveIdentifier = "property-advert-ready-to-publish";
                    break;
                case WorkflowStepType.ReverseRegulatoryIssued:
                case WorkflowStepType.ReverseRegulatoryCertificateSatisfied:
                    // Example: an Rd1 certificate that is being validated gives
                    // "home-report-awaiting-verification", an Rd1 not yet being validated gives
                    // "awaiting-home-report", and any other certificate type gives
                    // "documentation-awaiting-verification".
                    if (property.RegulatoryCertificateType == RegulatoryCertificateType.Rd1 &&
                        property.RegulatoryCertificateIsBeingValidated)
                        preactiveIdentifier = "home-report-awaiting-verification";
                    else if (property.RegulatoryCertificateType == RegulatoryCertificateType.Rd1)
                        preactiveIdentifier = "awaiting-home-report";
                    else
                        preactiveIdentifier = "documentation-awaiting-verification";
                    break;
                case WorkflowStepType.Withdrawn:
                case WorkflowStepType.OfferAccepted:
                case WorkflowStepType.ExchangeDateAgreed:
                    return $"{BaseUrl}seller#!inactiveProperty?propertyId={property.Id}&webview=true&{UrlAppTags}";
                case WorkflowStepType.ValuationIssued:
                    // Example: an unconfirmed booking dated tomorrow gives
                    // "valuation-rescheduled", a confirmed one dated tomorrow gives
                    // "valuation-booked", and any booking date not after the current local time
                    // gives "preparing-valuation-report".
                    if ((!property.BookingIsConfirmed) && property.BookExpertDate > DateTime.Now)
                        preactiveIdentifier = "valuation-rescheduled";
                    else if (property.BookExpertDate > DateTime.Now)
                        preactiveIdentifier = "valuation-booked";
                    else
                        preactiveIdentifier = "preparing-valuation-report";
                    break;
                case WorkflowStepType.BbRqeBookExpertCompleted:
                case WorkflowStepType.ReverseExpertCompleted:
                    preactiveIdentifier = "valuation-report-ready";
                    break;
                case WorkflowStepType.ValuationFalse:
                    preactiveIdentifier = "false-valuation";
                    break;
            }

            // A step with no case above leaves the identifier empty, so the URL ends in
            // "properties/property/{id}/" followed directly by the query string.
            return $"{BaseUrl}properties/property/{property.Id}/{preactiveIdentifier}?webview=true&{UrlAppTags}";
        }

        /// <summary>
        /// Example: propertyId 7 gives "{BaseUrl}book-viewing/date-and-time/7?webview=true&amp;"
        /// followed by the tracking tags.
        /// </summary>
        public string BookViewing(int propertyId)
        {
            return $"{BaseUrl}book-viewing/date-and-time/{propertyId}?webview=true&{UrlAppTags}";
        }
    }
}
