/*
 * Declares the lettings endpoints that ILandlordService and ITenantService both inherit. It reads
 * a property, an offer's details and history, the tenants on an offer, and eight additional
 * services for a property. Every method sends the caller's options string in the
 * PbRequestOptionsHeader header and fills its id from the route placeholder of the same name.
 * Offer data is keyed by offerId, while property and service data are keyed by propertyId. Each
 * additional service is a pair on one path: a GET that returns its current model, and a POST of an
 * input model that returns a string.
 */
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.AdditionalServices;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Lettings;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants;
using Dranono.Mobile.Services.Offers.Models.Request.AdditionalServices;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface ILettingsService
    {
        #region Negotiation

        /// <summary>
        /// Keyed by propertyId, unlike the two offer reads below, which take an offerId.
        /// </summary>
        [Get("/Property/{propertyId}")]
        Task<ApiResponse<LettingsPropertyModel>> GetProperty([Header("PbRequestOptionsHeader")] string options, int propertyId);

        /// <summary>
        /// Returns all history entries for the offer as one list, with no paging parameters.
        /// </summary>
        [Get("/OfferHistory/{offerId}")]
        Task<ApiResponse<List<LettingsOfferHistoryModel>>> GetOfferHistory([Header("PbRequestOptionsHeader")] string options, int offerId);

        [Get("/OfferDetails/{offerId}")]
        Task<ApiResponse<LettingsOfferDetailsModel>> GetOfferDetails([Header("PbRequestOptionsHeader")] string options, int offerId);

        #endregion

        #region Tenants

        /// <summary>
        /// Tenants are fetched per offer, not per property, so the id must be that of an existing
        /// offer.
        /// </summary>
        [Get("/Tenant/GetAllTenants/{offerId}")]
        Task<ApiResponse<TenantsOfferDetailsModel>> GetAllTenants([Header("PbRequestOptionsHeader")] string options, int offerId);
        #endregion

        #region Additional Services

        #region DPS

        /// <summary>
        /// GetDps(options, 42) requests /AdditionalServices/Dps/42, and UpdateDps(options, model,
        /// 42) posts its model to that same path.
        /// </summary>
        [Get("/AdditionalServices/Dps/{propertyId}")]
        Task<ApiResponse<DpsModel>> GetDps([Header("PbRequestOptionsHeader")] string options, int propertyId);

        /// <summary>
        /// [Body] serializes the input model as the request body, while propertyId fills the path;
        /// the string result is the raw response content.
        /// </summary>
        [Post("/AdditionalServices/Dps/{propertyId}")]
        Task<ApiResponse<string>> UpdateDps([Header("PbRequestOptionsHeader")] string options, [Body] DpsInputModel model, int propertyId);

        #endregion
        #region ElectricalInspection

        /// <summary>
        /// Follows the same GET/POST pairing as DPS: read the current model, then post an input
        /// model to the identical path.
        /// </summary>
        [Get("/AdditionalServices/ElectricalInspection/{propertyId}")]
        Task<ApiResponse<ElectricalInspectionModel>> GetElectricalInspection([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/ElectricalInspection/{propertyId}")]
        Task<ApiResponse<string>> UpdateElectricalInspection([Header("PbRequestOptionsHeader")] string options, [Body] ElectricalInspectionInputModel model, int propertyId);

        #endregion
        #region GasCertificate

        /// <summary>
        /// Gas certificate pair; the read and update types differ (GasCertificateModel out,
        /// GasCertificateInputModel in), so a read model cannot be posted back as it is.
        /// </summary>
        [Get("/AdditionalServices/GasCertificate/{propertyId}")]
        Task<ApiResponse<GasCertificateModel>> GetGasCertificate([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/GasCertificate/{propertyId}")]
        Task<ApiResponse<string>> UpdateGasCertificate([Header("PbRequestOptionsHeader")] string options, [Body] GasCertificateInputModel model, int propertyId);

        #endregion
        #region Inventory

        /// <summary>
        /// Inventory pair, keyed by property like the other additional services.
        /// </summary>
        [Get("/AdditionalServices/Inventory/{propertyId}")]
        Task<ApiResponse<InventoryModel>> GetInventory([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/Inventory/{propertyId}")]
        Task<ApiResponse<string>> UpdateInventory([Header("PbRequestOptionsHeader")] string options, [Body] InventoryInputModel model, int propertyId);

        #endregion
        #region LegionnairesRiskAssessment

        /// <summary>
        /// Legionnaires risk assessment pair on one path keyed by property.
        /// </summary>
        [Get("/AdditionalServices/LegionnairesRiskAssessment/{propertyId}")]
        Task<ApiResponse<LegionnairesRiskAssessmentModel>> GetLegionnairesRiskAssessment([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/LegionnairesRiskAssessment/{propertyId}")]
        Task<ApiResponse<string>> UpdateLegionnairesRiskAssessment([Header("PbRequestOptionsHeader")] string options, [Body] LegionnairesRiskAssessmentInputModel model, int propertyId);

        #endregion
        #region NonResidentialLandlord

        /// <summary>
        /// Non-resident landlord pair; the update posts NonResidentialLandlordInputModel to the
        /// path this GET reads.
        /// </summary>
        [Get("/AdditionalServices/NonResidentialLandlord/{propertyId}")]
        Task<ApiResponse<NonResidentialLandlordModel>> GetNonResidentialLandlord([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/NonResidentialLandlord/{propertyId}")]
        Task<ApiResponse<string>> UpdateNonResidentialLandlord([Header("PbRequestOptionsHeader")] string options, [Body] NonResidentialLandlordInputModel model, int propertyId);

        #endregion
        #region RentalProtectionInsurance

        /// <summary>
        /// Rental protection insurance pair, keyed by propertyId.
        /// </summary>
        [Get("/AdditionalServices/RentalProtectionInsurance/{propertyId}")]
        Task<ApiResponse<RentalProtectionInsuranceModel>> GetRentalProtectionInsurance([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/RentalProtectionInsurance/{propertyId}")]
        Task<ApiResponse<string>> UpdateRentalProtectionInsurance([Header("PbRequestOptionsHeader")] string options, [Body] RentalProtectionInsuranceInputModel model, int propertyId);

        #endregion
        #region SmokeAlarms

        /// <summary>
        /// Smoke alarm pair; it is the last of the eight additional services, each declared as a
        /// GET and a POST.
        /// </summary>
        [Get("/AdditionalServices/SmokeAlarms/{propertyId}")]
        Task<ApiResponse<SmokeAlarmsModel>> GetSmokeAlarms([Header("PbRequestOptionsHeader")] string options, int propertyId);

        [Post("/AdditionalServices/SmokeAlarms/{propertyId}")]
        Task<ApiResponse<string>> UpdateSmokeAlarms([Header("PbRequestOptionsHeader")] string options, [Body] SmokeAlarmsInputModel model, int propertyId);

        #endregion
        #endregion

    }
}
