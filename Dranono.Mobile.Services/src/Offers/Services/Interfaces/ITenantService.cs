using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants;
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Request.Tenant;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
	/// <summary>
	/// Extends the lettings client with the tenant's side of an offer. The tenant checks whether an
	/// offer can be made, makes, updates or withdraws it, and manages the tenants and company
	/// details on it. Most calls send the options header. Offer actions are keyed by offerId,
	/// except MakeOffer, which uses propertyId because no offer exists yet.
	/// </summary>
	public interface ITenantService : ILettingsService
	{
		[Get("/Tenant/Negotiation/CanMakeOffer/{offerId}")]
		Task<ApiResponse<TenantModel>> CanMakeOffer([Header("PbRequestOptionsHeader")] string options, int offerId);

		/// <summary>
		/// The path carries propertyId, and the returned string is the raw response content.
		/// </summary>
		[Post("/Tenant/Negotiation/MakeOffer/{propertyId}")]
        Task<ApiResponse<string>> MakeOffer([Header("PbRequestOptionsHeader")] string options, [Body] TenantOfferInputModel model, int propertyId);

		[Post("/Tenant/Negotiation/UpdateOffer/{offerId}")]
        Task<ApiResponse<string>> UpdateOffer([Header("PbRequestOptionsHeader")] string options, [Body] TenantUpdateOfferInputModel model, int offerId);

		[Post("/Tenant/Negotiation/WithdrawOffer/{offerId}")]
		Task<ApiResponse<string>> WithdrawOffer([Header("PbRequestOptionsHeader")] string options, [Body] BaseNegotiationRequestModel model, int offerId);

		/// <summary>
		/// The only call here without the options header; it also uses an /api/AddOn route and
		/// returns an array of reference fee prices for the property.
		/// </summary>
		[Get("/api/AddOn/Tenant?propertyId={propertyId}")]
		Task<ApiResponse<TenantRefPriceModel[]>> TenantRefFees(int propertyId);

        /// <summary>
        /// Adds a tenant under an offer id, whereas UpdateTenant and RemoveTenant take the tenant's
        /// own id on the same /Tenant path.
        /// </summary>
        [Post("/Tenant/{offerId}")]
        Task<ApiResponse<string>> AddTenant([Header("PbRequestOptionsHeader")] string options, [Body] TenantDetailsInputModel model, int offerId);

        [Put("/Tenant/{id}")]
        Task<ApiResponse<string>> UpdateTenant([Header("PbRequestOptionsHeader")] string options, [Body] UpdateOfferTenantInput model, int id);

		/// <summary>
		/// Company details use POST to add and PUT to update on the same /Company/{offerId} path
		/// with the same input model.
		/// </summary>
		[Post("/Company/{offerId}")]
		Task<ApiResponse<string>> AddCompanyDetails([Header("PbRequestOptionsHeader")] string options, [Body] CompanyOfferInputModel model, int offerId);

		[Put("/Company/{offerId}")]
		Task<ApiResponse<string>> UpdateCompanyDetails([Header("PbRequestOptionsHeader")] string options, [Body] CompanyOfferInputModel model, int offerId);

		[Delete("/Tenant/{id}")]
		Task<ApiResponse<string>> RemoveTenant([Header("PbRequestOptionsHeader")] string options, int id);
    }
}
