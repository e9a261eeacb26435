/*
 * Shared analytics layer that turns exceptions, failed API responses and user session state into
 * calls on a small set of abstract tracking hooks, which a platform subclass implements. The
 * exception helpers add an "Env" entry with the current culture and connection types to the
 * caller's dictionary, then pass it to the abstract TrackException. The session methods push a
 * user id and named user properties through SetUserId and SetUserProperty, and an id of 0 stands
 * for a signed-out user. Protected helpers derive an age range from a birth date and trim keys and
 * values to fixed lengths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MvvmCross;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Refit;

namespace Dranono.Mobile.Services.Common.Services
{
    public abstract class BaseEventTrackerService : IEventTrackerService
    {
        public const string AppLoadedEvent = "AppLoaded";
        protected const string UnknownAgeRange = "Unknown";
        /// <summary>
        /// Sent as the string "0" for signed-out users, and UpdateUserSessionDetails also treats a
        /// model with this id as anonymous.
        /// </summary>
        protected const int AnonymousUserId = 0;
        protected const string PublicUserId = "Public_User_Id";
        protected const string PropertyCount = "Property_Count";
        protected const string UpcomingValuations = "Upcoming_Valuations";
        protected const string ProfileTimeZone = "Profile_TimeZone";
        protected const string AgeRange = "Age_Range";
        protected const string CultureName = "Culture_Name";
        protected const string DemoMode = "Demo_Mode";
        protected const string UserIdParameter = "user_id";

        public abstract void TrackEvent(string eventName, Dictionary<string, string> extraData = null);

        public abstract void TrackException(Exception ex, Dictionary<string, string> properties);

        public abstract void TrackNavigation(string screenTitle, string screenClassName);

        public abstract void DisableTracking();

        public abstract void EnableTracking();

        /// <summary>
        /// The session methods below work only through these two hooks, and they pass null for a
        /// property they clear.
        /// </summary>
        protected abstract void SetUserProperty(string key, string value);

        protected abstract void SetUserId(string value);

        

        public DateTime HomePageLoadedAt { get; set; }

        public void TrackHandlerException(Exception ex, string details, Dictionary<string, string> additionalData = null)
        {
            if (ex == null) return;
            
            CultureInfo cultureInfo = CultureInfo.CurrentCulture;

            // The caller's dictionary is filled in place rather than copied, so it ends up holding
            // "Env" and "Details". A dictionary that already contains either key makes Add throw
            // ArgumentException.
            if (additionalData == null)
                additionalData = new Dictionary<string, string>();
            string errorDetails = details ?? "None";
            additionalData.Add("Env", "Culture: " + cultureInfo.Name + "; Connections: " + GetConnectionDetails());
            additionalData.Add("Details", errorDetails);
            TrackException(ex, additionalData);
        }

        

        public void TrackUnexpectedApiResponse<T>(ApiResponse<T> apiResponse, Dictionary<string, string> additionalData = null)
        {
            var errorUri = apiResponse.RequestMessage.RequestUri;

            var error = apiResponse.FailedException();
            
            // Nothing is tracked when FailedException yields null for this response.
            if (error == null) return;
            
            TrackUnexpectedApiResponse(errorUri, error, additionalData);

        }

        private void TrackUnexpectedApiResponse(Uri endpointUri, Exception error,
            Dictionary<string, string> additionalData = null)
        {
            CultureInfo cultureInfo = CultureInfo.CurrentCulture;
            
            if (additionalData == null)
                additionalData = new Dictionary<string, string>();
            additionalData.Add("Env", "Culture: " + cultureInfo.Name + "; Connections: " + GetConnectionDetails());
            if (endpointUri != null)
            {
                // Only path and query are recorded, so a request for /api/items?page=2 on any host
                // records "From: /api/items?page=2".
                additionalData.Add("UnexpectedApiResponse", "From: " + endpointUri.PathAndQuery);
            }
            else
            {
                additionalData.Add("UnexpectedApiResponse", "From: NULL");
            }
            TrackException(error, additionalData);
        }

        

        public void TrackException(Exception ex, EventAreaTypes area, string subArea, string errorDetails = null,
            Dictionary<string, string> additionalData = null)
        {
            if (ex == null) return;
            CultureInfo cultureInfo = CultureInfo.CurrentCulture;
            if (additionalData == null)
                additionalData = new Dictionary<string, string>();
            string errorDetailsToUse = errorDetails ?? "None";
            additionalData.Add("Env", "Culture: " + cultureInfo.Name + "; Connections: " + GetConnectionDetails());
            // Packs three values into one entry. For example, subArea "Submit" with no details
            // gives "<area>, Submit, None", where area is the enum member name.
            additionalData.Add("Area, SubArea, Details",
                $"{area}, {subArea}, {errorDetailsToUse}");
            TrackException(ex, additionalData);
        }

        protected string DateOfBirthToAgeRange(DateTime dob)
        {
            // Age in years is approximated as elapsed days over 365, ignoring leap days. A birth
            // date 30 years back gives about 30.02 and lands in "25 - 34".
            TimeSpan t = DateTime.UtcNow.Subtract(dob);
            double age = t.TotalDays / 365;
            if (age >= 65 && age < 121) return "65+";
            if (age >= 55) return "55 - 64";
            if (age >= 45) return "45 - 54";
            if (age >= 35) return "35 - 44";
            if (age >= 25) return "25 - 34";
            if (age >= 18) return "18 - 24";
            // Anyone under 18 falls through to Unknown, and so does a birth date in the future,
            // which gives a negative age.
            return UnknownAgeRange;
        }

        /// <summary>
        /// Keys are cut to 40 characters and values to 100, so a 120-character value keeps its
        /// first 100. Any other value type passes through untouched.
        /// </summary>
        private string EnsureSafeLength(string value, FirebaseValueType valueType)
        {
            switch (valueType)
            {
                case FirebaseValueType.ParameterKey:
                    if (value.Length <= 40) return value;
                    return value.Substring(0, 40);
                case FirebaseValueType.ParameterValue:
                    if (value.Length <= 100) return value;
                    return value.Substring(0, 100);
            }
            return value;
        }

        protected string EnsureSafeValue(string value, FirebaseValueType valueType)
        {
            // Null, empty or whitespace-only input becomes an empty string, so callers never get
            // null back.
            if (!string.IsNullOrWhiteSpace(value))
            {
                return string.Copy(EnsureSafeLength(value, valueType));
            }
            return string.Empty;
        }

        protected string GetConnectionDetails()
        {
            var connection = new StringBuilder();
            // The connectivity service is resolved from the MvvmCross container on every call, so
            // it must be registered before any exception is tracked.
            var connectivityService = Mvx.IoCProvider.Resolve<IConnectivityService>();
            var connectionTypes = connectivityService.GetConnectionTypes();
            foreach (var connectionType in connectionTypes)
            {
                // Each type is followed by a comma, so types A and B give "A,B,", and no
                // connections give an empty string.
                connection.AppendFormat("{0},", connectionType);
            }

            return connection.ToString();
        }

        /// <summary>
        /// Resets the tracked identity to the anonymous id and each session property to its
        /// signed-out value. Yes/No flags become "No" and the other properties are cleared with
        /// null.
        /// </summary>
        public void ClearUserSessionDetails()
        {
            SetUserId(AnonymousUserId.ToString());
            SetUserProperty(DemoMode, "No");
            SetUserProperty(CultureName, null);
            SetUserProperty(PropertyCount, null);
            SetUserProperty(UpcomingValuations, "No");
            SetUserProperty(ProfileTimeZone, null);
            SetUserProperty(PublicUserId, null);
            SetUserProperty(AgeRange, null);
        }

        public void UpdateUserSessionDetails(LoggedInUserModel userModel = null)
        {
            SetUserProperty(CultureName, CultureInfo.CurrentCulture.Name);

            // For a null model or id 0 only the user id changes. Properties set by an earlier
            // signed-in session stay in place unless ClearUserSessionDetails was called.
            if (userModel == null || userModel.Id == AnonymousUserId)
            {
                SetUserId(AnonymousUserId.ToString());
                return;
            }

            SetLoggedInUserProperties(userModel);
        }

        private void SetLoggedInUserProperties(LoggedInUserModel userModel)
        {
            SetUserId(userModel.Id.ToString());
            SetUserProperty(DemoMode, userModel.IsDemoModeEnabled ? "Yes" : "No");
            SetUserProperty(UpcomingValuations, userModel.UpcomingValuationsAvailable ? "Yes" : "No");
            // Enum.GetName gives the member name, or null when the stored value is not a defined
            // IanaTimeZone member.
            SetUserProperty(ProfileTimeZone, Enum.GetName(typeof(IanaTimeZone), userModel.ProfileTimeZone));
            // The three optional values are sent only when present, so a missing one leaves
            // whatever value that property already had.
            if (userModel.PublicUserId != null)
            {
                SetUserProperty(PublicUserId, userModel.PublicUserId.Value.ToString());
            }

            if (userModel.DateOfBirth != null)
            {
                SetUserProperty(AgeRange, DateOfBirthToAgeRange(userModel.DateOfBirth.Value));
            }

            if (userModel.PropertyCount != null)
            {
                SetUserProperty(PropertyCount, userModel.PropertyCount.ToString());
            }
        }

        public void SetFirstSessionFlag(bool isFirstSession)
        {
            SetUserProperty("IsFirstSession", isFirstSession ? "Yes" : "No");
        }

        public void TrackEvent(string eventName, string message, string detail)
        {
            // Both keys are always added, even when message or detail is null or blank. The
            // overload below skips blank values instead.
            var extraData = new Dictionary<string, string>
            {
                {"Summary", message},
                {"Detail", detail}
            };
            TrackEvent(eventName, extraData);
        }

        public void TrackEvent(string eventName, string eventSubType, string message, string detail)
        {
            var extraData = new Dictionary<string, string>();
            // When every argument is blank the event is still tracked, with an empty dictionary.
            if (!string.IsNullOrWhiteSpace(eventSubType)) extraData.Add("Area", eventSubType);
            if (!string.IsNullOrWhiteSpace(message)) extraData.Add("Summary", message);
            if (!string.IsNullOrWhiteSpace(detail)) extraData.Add("Detail", detail);
            TrackEvent(eventName, extraData);
        }
    }
}
