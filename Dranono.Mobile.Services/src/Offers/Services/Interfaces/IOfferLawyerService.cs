/*
 * Declares the Refit client for choosing an offer lawyer: it looks lawyers up by postcode and
 * firm, then submits the chosen lawyer.
 */
using Dranono.Mobile.Services.Offers.Models.Request;
using Dranono.Mobile.Services.Offers.Models.Response;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface IOfferLawyerService
    {
        /// <summary>
        /// Both arguments are placed in the query string, so a postcode with a space is
        /// URL-encoded.
        /// </summary>
        [Get("/api/offerlawyer/GetLawyers?postcode={postcode}&firm={firm}")]
        Task<ApiResponse<ICollection<LawyerLookupResponseModel>>> GetLawyers(string postcode, string firm);
    
        [Post("/api/offerlawyer")]
        Task<ApiResponse<string>> SubmitLawyer([Body] SubmitLawyerRequestModel model);
    }
}
