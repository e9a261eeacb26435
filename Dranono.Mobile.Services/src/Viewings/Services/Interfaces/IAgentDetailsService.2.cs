/*
 * Fetches one agent's details either by agent id or by listing id. Both calls take string ids,
 * send the options header and return the same AgentDetails model.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IAgentDetailsService
    {
        [Get("/api/Profile/Agent/{agentId}")]
        Task<ApiResponse<AgentDetails>> GetAgentDetails([Header("PbRequestOptionsHeader")] string options, string agentId);

        [Get("/api/Profile/Listing/{listingId}/Agent")]
        Task<ApiResponse<AgentDetails>> GetAgentDetailsForListing([Header("PbRequestOptionsHeader")] string options, string listingId);
    }
}
