/*
 * Refit client for place autocomplete and place details; both calls send the options header.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Google.Models.Request;
using Dranono.Mobile.Services.Google.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Google.Services.Interfaces
{
    public interface IGooglePlacesService
    {
        /// <summary>
        /// [Query] turns the request model's properties into query string parameters.
        /// </summary>
        [Get("/maps/api/place/autocomplete/json")]
        Task<ApiResponse<PlacesAutocompleteResponseModel>> AutocompleteAsync([Header("PbRequestOptionsHeader")] string options, [Query] PlacesAutocompleteRequestModel request);

        /// <summary>
        /// The place id and the API key go into the URL query.
        /// </summary>
        [Get("/maps/api/place/details/json?placeid={placeId}&key={apiKey}")]
        Task<ApiResponse<PlacesPlaceDetailsResponseModel>> PlaceDetailsAsync([Header("PbRequestOptionsHeader")] string options, string placeId, string apiKey);
    }
}
