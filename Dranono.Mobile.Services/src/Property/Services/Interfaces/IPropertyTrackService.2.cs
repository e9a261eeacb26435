/*
 * Refit contract over one /api/propertytrack resource: two paged list reads, checks for tracking
 * and note-of-interest state, and POSTs or a DELETE that change that state. The two list calls hit
 * the same path. They are told apart only by the fixed search flags and the page-parameter names
 * in their templates.
 */
using Dranono.Mobile.Services.Property.Models.Response;
using Refit;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IPropertyTrackService
    {
        /// <summary>
        /// The fixed flags ask for tracked properties without a note of interest;
        /// GetTrackedProperties(2) sends trackingPageNumber=2 and trackingPageSize=20.
        /// </summary>
        [Get("/api/propertytrack?trackingPageNumber={pageNumber}&trackingPageSize={pageSize}&searchForWithoutNoteOfInterest=true&searchForNoteOfInterest=false")]
        Task<ApiResponse<TrackedPropertiesResponseModel>> GetTrackedProperties(int pageNumber = 1, int pageSize = 20);

        /// <summary>
        /// The flags are the inverse of the tracked list's, and the page parameters are named
        /// notedPageNumber and notedPageSize; swapping the two templates would return the other
        /// list.
        /// </summary>
        [Get("/api/propertytrack?notedPageNumber={pageNumber}&notedPageSize={pageSize}&searchForWithoutNoteOfInterest=false&searchForNoteOfInterest=true")]
        Task<ApiResponse<NotedInterestPropertiesResponseModel>> GetNotedInterestProperties(int pageNumber = 1, int pageSize = 20);

        [Get("/api/propertytrack/HasNoteOfInterest/{propertyId}")]
        Task<ApiResponse<bool>> HasNoteOfInterest(int propertyId);

        [Post("/api/propertytrack/registernoteofinterest/{propertyId}")]
        Task<ApiResponse<string>> RegisterNoteOfInterest(int propertyId);

        [Post("/api/propertytrack/withdrawnoteofinterest/{propertyId}")]
        Task<ApiResponse<string>> WithdrawInterest(int propertyId);

        [Post("/api/propertytrack/trackproperty/{propertyId}")]
        Task<ApiResponse<string>> Track(int propertyId);

        /// <summary>
        /// Tracking is added with a POST but removed with a DELETE on the bare property path.
        /// </summary>
        [Delete("/api/propertytrack/{propertyId}")]
        Task<ApiResponse<string>> RemoveTrack(int propertyId);

        [Get("/api/propertytrack/ispropertytracked/{propertyId}")]
        Task<ApiResponse<bool>> IsPropertyTracked(int propertyId);
    }
}
