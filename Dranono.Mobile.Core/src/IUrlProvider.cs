/*
 * Supplies website addresses. Fixed pages are properties, and pages for a property or an offer are
 * methods that build the address from an id or a model.
 */
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Core
{
    public interface IUrlProvider
    {
        string WebsitePrivacyPolicy { get; }
        string WebsiteTopTips { get; }
        string WebsiteAccountHome { get; }
        string WebsiteLogin { get; }
        string WebsiteFAQs { get; }
        string WebsiteHowDoesItWork { get; }
        string WebsiteTerms { get; }
        string WebsiteBoostAppeal { get; }
        string WebsiteMortgageService { get; }
        string WebsiteBookValuation { get; }
        /// <summary>
        /// Callers that leave out the two compliance flags pass false for both.
        /// </summary>
        string WebsitePreactiveProperties(PropertyPreactiveModel property, bool requiresOwnershipDetailsComplianceCheck = false, bool requiresDetailsComplianceCheck = false);
        /// <summary>
        /// The defaults give offerType "sales" and page "make-offer"; WebsiteManageOffer below also
        /// defaults offerType to "sales".
        /// </summary>
        string WebsiteMakeOffer(int propertyId, string offerType = "sales", string page = "make-offer");
        string WebsiteManageOffer(int offerId, string offerType = "sales");
        string WebsiteOfferNegotiation(int offerId);
        string WebsiteLandlordOfferNegotiation(int offerId);
        string WebsiteTenantOfferNegotiation(int offerId);
        string WebsiteTenantMakeOffer(int propertyId);
        string WebsiteInstructUs(int propertyId);
        string BookViewing(int propertyId);
    }
}
