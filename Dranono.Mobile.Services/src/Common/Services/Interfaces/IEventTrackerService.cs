/*
 * Analytics contract through which events, exceptions, navigation and unexpected API responses are
 * reported. User session details are set and cleared through it, and tracking can be switched off
 * and back on.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using Refit;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IEventTrackerService
    {
        DateTime HomePageLoadedAt { get; set; }
        void TrackEvent(string eventName, string eventSubType, string message, string detail);
        void TrackEvent(string eventName, string message, string detail);
        /// <summary>
        /// Extra data is optional and defaults to null, so a caller may send only an event name.
        /// </summary>
        void TrackEvent(string eventName, Dictionary<string, string> extraData = null);
        void TrackException(Exception ex, Dictionary<string, string> properties);
        void TrackException(Exception ex, EventAreaTypes area, string subArea, string errorDetails = null, Dictionary<string, string> additionalData = null);
        void TrackHandlerException(Exception ex, string details, Dictionary<string, string> additionalData = null);
        /// <summary>
        /// Takes the Refit response as it is, so a response with any result type T can be reported.
        /// </summary>
        void TrackUnexpectedApiResponse<T>(ApiResponse<T> apiResponse, Dictionary<string, string> additionalData = null);
        void TrackNavigation(string screenTitle, string screenClassName);
        void UpdateUserSessionDetails(LoggedInUserModel userModel = null);
        void SetFirstSessionFlag(bool isFirstSession);
        void ClearUserSessionDetails();
        void DisableTracking();
        void EnableTracking();
    }
}
