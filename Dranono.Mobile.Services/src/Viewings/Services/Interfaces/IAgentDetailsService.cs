/*
 * Refit contract that looks up agent details either by agent id or by listing id. Both calls send
 * the caller's options string as an Options header and return the same AgentDetails shape.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IAgentDetailsService : IHttpClient
    {
        [Get("/v1/details?AgentId={agentId}")]
        Task<ApiResponse<AgentDetails>> GetAgentDetails([Header("Options")] string options, string agentId);
        
        [Get("/v1/details?ListingId={listingId}")]
        Task<ApiResponse<AgentDetails>> GetAgentDetailsForListing([Header("Options")] string options, string listingId);
    }
}
