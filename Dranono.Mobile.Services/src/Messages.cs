/*
 * Collects the user-facing texts the app shows for progress states, connection and server
 * failures, login problems, version checks, region and location errors and demo-mode limits. All
 * members but two are compile-time constants, so their values are copied into each calling
 * assembly at build time, and a changed text needs those callers rebuilt. The other two are a
 * static field and a formatting method.
 */
namespace Dranono.Mobile.Services
{
    public class Messages
    {
        /// <summary>
        /// Processing, LoggingIn, Loading, Searching, ConnectingToDranono and
        /// ApplyingRegionSettings all end in an ellipsis and read as progress labels, not errors.
        /// </summary>
        public const string Processing                      = "Processing...";

        public const string LoggingIn                       = "Logging in...";

        public const string Loading                         = "Loading...";

        public const string Searching                       = "Searching...";

        /// <summary>
        /// This is the same sentence ErrorLoadingListItems produces, without naming the kind of
        /// items.
        /// </summary>
        public const string ErrorLoadingListItemsGeneric    = "An error occurred whilst loading, please try again.";

        public const string WorkingOffline                  = "You are working offline, please go online to get the latest information.";
        
        public const string UnexpectedErrorTryAgain         = "An unexpected error has occurred, please try again.";

        public const string ActionCannotBePerformedTryAgain = "Sorry, this action cannot be performed at the moment, please try again later.";

        public const string GoneOfflineMessage              = "You are now offline and some features will not work until you connect.";

        public const string LoginDetailsNotRecognised       = "Sorry, we don't recognize your account details, please try again.";

        public const string PropertyMustBePublished         = "Sorry, you must publish this property before continuing.";

        public const string ExtraRemoved                    = "Extra has been removed.";

        public const string CaptchaRequired                 = "Captcha required. Please visit your account on www.homesales.example before continuing.";

        public const string LoginDetailsExpired             = "Your login details have expired, please log out and back in to try again.";

        public const string WebException                    = "An error occurred whilst connecting to the server, please check your connection and try again.";

        public const string UnableToConnectToDranono   = "We’re sorry but we can’t reach Dranono HQ at the moment please check your internet connection and try again. If the problem persists please contact us at 'app@homesales.example'";

        /// <summary>
        /// The embedded \r\n puts the contact sentence on its own line wherever line breaks are
        /// honoured. The neighbouring UnableToConnectToDranono text has no break.
        /// </summary>
        public const string SomethingWrongCheckInternet     = "Whoops! We're sorry something went wrong, please check your internet connection and try again. \r\n If the problem persists please contact us at 'app@homesales.example'";

        public const string SomethingWrongReinstallApp      = "Whoops! We're sorry something went wrong, please remove and reinstall the app";
        
        public const string ConnectingToDranono        = "Connecting To Dranono...";
        
        /// <summary>
        /// This text offers no way to carry on, while RecommendedVersionNotInstalled below mentions
        /// a button for continuing with the older version.
        /// </summary>
        public const string MinimumVersionNotInstalled      = "Sorry, you're using an out dated version of the app. Please download the latest version to continue, or visit our website www.homesales.example";

        public const string RecommendedVersionNotInstalled  = "You're using an older version of the app. It's recommended to download the latest version to use the newest features available. Or press the button below to continue using the older version.";

        public const string RegionNotSupported              = "The region you previously selected is no longer supported via the Dranono App, to use the UK region use the button below";

        public const string ApplyingRegionSettings          = "Applying region settings...";

        public const string ErrorLookingUpYourLocation      = "Sorry, we could not resolve your current location";
        
        public const string TryReauthenticateLimitExceeded  = "Sorry, the requested resource could not be retrieved in a timely manner, please try later.";

        public const string ConnectionTimedout              = "The connection timed out, please try again...";

        public const string ResourceNotFound                = "Sorry, the requested resource could not be found, please try later.";
        
        public const string LocationNotFound                = "Sorry, the requested location could not be found, please try later.";
        
        public const string DemoModeNotSupported            = "This functionality is not supported in demo mode.";
        
        public const string ErrorChangingLocatePreference    = "Error changing your locate preference.";
        
        /// <summary>
        /// Unlike its neighbours this is a static field rather than a constant, so it is read at
        /// run time and code can reassign it.
        /// </summary>
        public static string ErrorChangingLocateInsufficientDiskSpace    = "Error changing your locate preference. There is insufficient space on the device.";

        /// <summary>
        /// Builds the message around the caller's item type. For example, "offers" gives "An error
        /// occurred whilst loading your offers, please try again.", while a null argument leaves a
        /// blank where the type would go.
        /// </summary>
        public static string ErrorLoadingListItems(string itemsType) => $"An error occurred whilst loading your {itemsType}, please try again.";
    }
}
