/*
 * Refit contract for the contact details at /api/Contact. A GET returns the current details, and a
 * PUT sends an update model. The update model comes from the Offers request models, not the
 * Account ones.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Response;
using Refit;
using ContactDetailsResponseModel = Dranono.Mobile.Services.Account.Models.Response.ContactDetailsResponseModel;
using UpdateContactRequestModel = Dranono.Mobile.Services.Offers.Models.Request.UpdateContactRequestModel;

namespace Dranono.Mobile.Services.Account.Services.Interfaces
{
    /// <summary>
    /// Each call returns an ApiResponse, so callers check the status and error on it. The PUT reply
    /// body is read as a plain string.
    /// </summary>
    public interface IContactDetailsService
    {
        // GET api/Contact
        [Get("/api/Contact")]
        Task<ApiResponse<ContactDetailsResponseModel>> GetContactDetails();

        // PUT api/Contact
        [Put("/api/Contact")]
        Task<ApiResponse<string>> UpdateContactDetails(UpdateContactRequestModel request);
    }
}
