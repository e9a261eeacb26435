/*
 * Refit client with two location text searches that return suggestions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface ILocationService
    {
        /// <summary>
        /// The prompt text goes out as the id query parameter, and this method gives page size no
        /// default.
        /// </summary>
        [Get("/api/locationPrompt?id={prompt}&pagesize={pageSize}")]
        Task<ApiResponse<IEnumerable<LocalitySuggestionResponseModel>>> Search(string prompt, int pageSize);
        
        /// <summary>
        /// pageSize defaults to 20 when omitted, and only this search sends the options header.
        /// </summary>
        [Get("/api/v1/suggestions?searchText={prompt}&pageSize={pageSize}")]
        Task<ApiResponse<LocationSuggestionResponseModel>> GetSuggestions([Header("PbRequestOptionsHeader")] string options, string prompt, int pageSize = 20);
    }
}
