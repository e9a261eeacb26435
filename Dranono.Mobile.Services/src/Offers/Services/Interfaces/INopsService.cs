/*
 * Declares a one-call Refit client that fetches the NOPS response model for a given offer id.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Offers.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Offers.Services.Interfaces
{
    public interface INopsService
    {
        [Get("/api/nops/{offerId}")]
        Task<ApiResponse<NopsResponseModel>> GetNops(int offerId);
    }
}
