namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    using System;
    using System.Threading.Tasks;
    using Refit;
    using Dranono.Mobile.Services.RefitInternalGenerated;
    using Dranono.Mobile.Services.Property.Models.Response;

    /// <summary>
    /// Refit contract for the portal reports. Both calls send options in the
    /// PbApiHeaders.PbApiRequestHeader header. Refit formats the DateTime route values of
    /// GetAdvertPerformance into the path, so the time of day and the format used reach the server
    /// unchanged.
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// To get performance report.
        /// </summary>
        /// <returns>The performance report.</returns>
        /// <param name="options">Options.</param>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/api/PortalReports/{propertyId}")]
        Task<ApiResponse<PerformanceReportResponseModel>> GetPerformanceReport([Header(PbApiHeaders.PbApiRequestHeader)] string options, int propertyId);

        /// <summary>
        /// To get perforance of advert for portal.
        /// </summary>
        /// <returns>The advert performance.</returns>
        /// <param name="options">Options.</param>
        /// <param name="propertyId">Property identifier.</param>
        /// <param name="from">6 months before the portal listing start date</param>
        /// <param name="to">Listing end date</param>
        [Get("/api/PortalMetrics/{propertyId}/months/{from}/{to}")]
        Task<ApiResponse<AdvertPerformanceResponseModel>> GetAdvertPerformance([Header(PbApiHeaders.PbApiRequestHeader)] string options, int propertyId, DateTime from, DateTime to);
    }
}
