/*
 * Refit contract that posts a time-selection request to the v1 select endpoint, passing options as
 * an Options header.
 */
using System.Threading.Tasks;
using ELDALIA.Availability.Contract;
using Dranono.Mobile.Services.Common.Http;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingAvailabilityService : IHttpClient
    {
        [Post("/v1/select")]
        Task<ApiResponse<SelectTimePeriodViewModelV1>> GetExtraViewingAvailability([Header("Options")] string options, [Body] SelectTimeRequestV1 request);
    }
}
