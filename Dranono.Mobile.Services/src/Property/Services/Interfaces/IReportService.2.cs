/*
 * Fetches a property's performance report, and its advert performance over a date range, each
 * sending the options header.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Property.Models.Response;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IReportService
    {
        [Get("/v1/performancereport/{propertyId}")]
        Task<ApiResponse<PerformanceReportResponseModel>> GetPerformanceReport([Header("PbRequestOptionsHeader")] string options, int propertyId);

        /// <summary>
        /// The from and to values go into the query string next to the property id. This contract
        /// sets no date format, so their string form comes from the client's URL parameter
        /// formatting.
        /// </summary>
        [Get("/v1/performancereport/getadvertperformance?propertyId={propertyId}&from={from}&to={to}")]
        Task<ApiResponse<AdvertPerformanceResponseModel>> GetAdvertPerformance([Header("PbRequestOptionsHeader")] string options, int propertyId, DateTime from, DateTime to);
    }
}
