/*
 * Gets extra viewing availability from the v2 route. The Query attribute flattens the request
 * object's properties into the query string, and options go in a header.
 */
using ELDALIA.Availability.Contract;
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Viewings.Services.Interfaces
{
    public interface IViewingAvailabilityService
    {
        [Get("/api/v2/ViewingAvailability")]
        Task<ApiResponse<SelectTimePeriodViewModelV1>> GetExtraViewingAvailability(
            [Header("PbRequestOptionsHeader")] string options, [Query] SelectTimeRequestV1 request);
    }
}
