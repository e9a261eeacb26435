namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    using System.Threading.Tasks;
    using Refit;
    using Dranono.Mobile.Services.RefitInternalGenerated;
    using Dranono.Mobile.Services.Property.Models.Response;

    /// <summary>
    /// Refit contract for tracked and noted-interest properties. Both list calls page through route
    /// segments, so page number and page size must be valid path values. The track and interest
    /// toggles are POSTs under /search, while the interest check goes to /property.
    /// HasNoteOfInterest and IsPropertyTracked return a plain bool body.
    /// </summary>
    public interface IPropertyTrackService
    {
        /// <summary>
        /// To get tracked properties.
        /// </summary>
        /// <returns>The tracked properties.</returns>
        /// <param name="pageNumber">Page number.</param>
        /// <param name="pageSize">Page size.</param>
        [Get("/account/api/trackedProperties/{pageNumber}/{pageSize}")]
        Task<ApiResponse<TrackedPropertiesResponseModel>> GetTrackedProperties(int pageNumber, int pageSize);

        /// <summary>
        /// To get noted interest properties.
        /// </summary>
        /// <returns>The noted interest properties.</returns>
        /// <param name="pageNumber">Page number.</param>
        /// <param name="pageSize">Page size.</param>
        [Get("/account/api/noteOfInterestProperties/{pageNumber}/{pageSize}")]
        Task<ApiResponse<NotedInterestPropertiesResponseModel>> GetNotedInterestProperties(int pageNumber, int pageSize);

        /// <summary>
        /// To check whether the property was marked as note of interest.
        /// </summary>
        /// <returns>True if note of interest exists.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/property/api/{propertyId}/markedAsInterest")]
        Task<ApiResponse<bool>> HasNoteOfInterest(int propertyId);

        /// <summary>
        /// To mark property as a note of interest.
        /// </summary>
        /// <returns>The note of interest.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Post("/search/api/markNoteOfInterest/{propertyId}")]
        Task<ApiResponse<string>> RegisterNoteOfInterest(int propertyId);

        /// <summary>
        /// To withdraw interest on a property.
        /// </summary>
        /// <returns>The interest.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Post("/search/api/deleteNoteOfInterest/{propertyId}")]
        Task<ApiResponse<string>> WithdrawInterest(int propertyId);

        /// <summary>
        /// Track the specified property.
        /// </summary>
        /// <returns>The track.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Post("/search/api/TrackProperty/{propertyId}")]
        Task<ApiResponse<string>> Track(int propertyId);

        /// <summary>
        /// Removes the track.
        /// </summary>
        /// <returns>The track.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Post("/search/api/RemoveTrackProperty/{propertyId}")]
        Task<ApiResponse<string>> RemoveTrack(int propertyId);

        /// <summary>
        /// Checks if the property has been tracked.
        /// </summary>
        /// <returns>True if search request exists.</returns>
        /// <param name="propertyId">Property identifier.</param>
        [Get("/search/api/IsPropertyTracked/{propertyId}")]
        Task<ApiResponse<bool>> IsPropertyTracked(int propertyId);
    }
}
