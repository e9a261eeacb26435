/*
 * Geocodes a free-text address through one GET that sends the options header. The address is
 * placed in the query string, and the result comes back as the geocode response model.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.PropertySearch.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.PropertySearch.Services
{
    public interface IPBGeocodeService
    {
        [Get("/v1/geocode/getgeocodeddata?address={address}")]
        Task<ApiResponse<PBGeocodeServiceResponseModel>> Geocode([Header("PbRequestOptionsHeader")] string options,
                                                                 string address);
    }
}
