/*
 * Answers property tracking calls in demo mode without storing anything: the two paged list calls
 * throw DemoModeNotSupportedException, the status checks report false, and the change calls report
 * success with an empty string. Because nothing is recorded, IsPropertyTracked and
 * HasNoteOfInterest still return false after Track or RegisterNoteOfInterest.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Demo
{
    public class PropertyTrackDemoService : IPropertyTrackService
    {
        /// <summary>
        /// Not async, so the exception is thrown when the method is called rather than stored in a
        /// returned task; the paging arguments are unused.
        /// </summary>
        public Task<ApiResponse<NotedInterestPropertiesResponseModel>>
            GetNotedInterestProperties(int pageNumber = 1, int pageSize = 20)
            => throw new DemoModeNotSupportedException();

        public Task<ApiResponse<TrackedPropertiesResponseModel>>
            GetTrackedProperties(int pageNumber = 1, int pageSize = 20)
            => throw new DemoModeNotSupportedException();

        /// <summary>
        /// Reports no note of interest for every id.
        /// </summary>
        public async Task<ApiResponse<bool>> HasNoteOfInterest(int propertyId)
        {
            return await Task.FromResult(new ApiResponse<bool>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, false, null));
        }

        public async Task<ApiResponse<bool>> IsPropertyTracked(int propertyId)
        {
            return await Task.FromResult(new ApiResponse<bool>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, false, null));
        }

        /// <summary>
        /// Returns success with empty content and records nothing; RemoveTrack, Track and
        /// WithdrawInterest below do the same.
        /// </summary>
        public async Task<ApiResponse<string>> RegisterNoteOfInterest(int propertyId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<string>> RemoveTrack(int propertyId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<string>> Track(int propertyId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<string>> WithdrawInterest(int propertyId)
        {
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }
    }
}
