using System;
using System.Net.Http;
using NLog;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Shared.Common.Helpers
{
    /// <summary>
    /// Logs and tracks errors and tells the user through the message dialog. An empty message
    /// means the standard one for the kind of error.
    /// </summary>
    public static class ErrorHandler
    {
        public const string UnexpectedErrorMessage = "An unexpected error has occurred, please try again.";
        public const string ConnectionErrorMessage = "We could not connect to the server, please check your connection and try again.";
        public const string DemoModeMessage = "This functionality is not supported in demo mode.";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private static IMessageDialog MessageDialog => IoC.Container.TryGet<IMessageDialog>();

        private static IEventTrackerService EventTracker => IoC.Container.TryGet<IEventTrackerService>();

        public static void ShowError(string message)
        {
            MessageDialog?.ErrorAlert(message);
        }

        public static void TrackError(Exception ex, string errorType)
        {
            Logger.Error(ex, errorType);
            EventTracker?.TrackHandlerException(ex, errorType, AppGlobals.ToDictionary());
        }

        /// <summary>
        /// For a failed service call; ex may be null when the response carried no exception.
        /// </summary>
        public static void HandleServiceException(Exception ex, string toastMessage = "")
        {
            TrackError(ex, TrackedErrorTypes.UnexpectedApiResponse);
            MessageDialog?.ShowToast(string.IsNullOrEmpty(toastMessage) ? MessageFor(ex) : toastMessage);
        }

        public static void HandleUnexpectedError(this Exception ex, string message = "", string details = "")
        {
            TrackError(ex, string.IsNullOrEmpty(details) ? TrackedErrorTypes.UnexpectedError : details);
            MessageDialog?.ShowToast(string.IsNullOrEmpty(message) ? MessageFor(ex) : message);
        }

        public static void HandleUnexpectedError(string className, string methodName, string details, Exception ex)
        {
            ex.HandleUnexpectedError(string.Empty, $"{className}.{methodName}: {details}");
        }

        private static string MessageFor(Exception ex)
        {
            switch (ex)
            {
                case DemoModeNotSupportedException _:
                    return DemoModeMessage;
                case OfflineException offline:
                    return offline.Message;
                case TimeoutException _:
                case HttpRequestException _:
                    return ConnectionErrorMessage;
                default:
                    return UnexpectedErrorMessage;
            }
        }
    }
}
