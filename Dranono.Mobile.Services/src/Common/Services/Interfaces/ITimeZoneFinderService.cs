/*
 * Refit client that looks up the time zone for a coordinate, with latitude and longitude placed in
 * the query string.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface ITimeZoneFinderService
    {
        [Get("/api/CoordinateTimeZone?latitude={latitude}&longitude={longitude}")]
        Task<ApiResponse<CoordinateTimeZoneResponseModel>> GetTimeZoneForCoordinate(double latitude, double longitude);
    }
}
