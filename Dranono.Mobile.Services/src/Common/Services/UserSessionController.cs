/*
 * Keeps a logged-in user's server session alive by refreshing it in the background and caching the
 * auth cookies each refresh returns. Init wires the message subscriptions. A login message starts
 * a repeating timer, a logout message cancels that timer and any refresh in flight, and background
 * and foreground messages limit how often the timer acts. Each refresh calls the login service,
 * then stores the .PB and .HashPB cookie values and the .PB expiry through the authentication
 * cache controller. It also reads the .SessionExpire cookie into _sessionExpiry, which the timer
 * checks to decide when to refresh next.
 */
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Authentication.Services;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Forms;
using NLog;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Services
{
    public class UserSessionController : IUserSessionController
    {
        private static readonly NLog.ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Minutes between timer ticks, passed to TimeSpan.FromMinutes.
        /// </summary>
        private const double RefreshSessionCheckInterval = 14; 
        /// <summary>
        /// Number of ticks that may act while the app is in the background; the count is reset each
        /// time the app enters the background.
        /// </summary>
        private const int MaxBackgroundRefresh = 1;
        /// <summary>
        /// Minutes of session left below which a tick starts a refresh.
        /// </summary>
        private const int ThresholdForSessionRefresh = 3;

        /// <summary>
        /// UTC session expiry read from the .SessionExpire cookie. It starts as DateTime.MinValue,
        /// so until a header is read the remaining time is negative and any acting tick refreshes.
        /// </summary>
        private DateTime _sessionExpiry;
        private bool _isInitialized = false;
        /// <summary>
        /// Cancels the one-shot refresh tasks, while _continuousCTS stops the timer loop. After
        /// each cancel both are replaced, because a cancelled source stays cancelled.
        /// </summary>
        private CancellationTokenSource _cts;
        private CancellationTokenSource _continuousCTS;
        /// <summary>
        /// These flags are written by the messaging handlers and read by the timer callback.
        /// </summary>
        private volatile bool _appInBackground = false;
        private volatile int _backgroundRefreshCount = 0;

        private readonly IEventTrackerService _eventTrackerService;
        private readonly IAuthenticationCacheController _authenticationCacheController;

        public UserSessionController(IAuthenticationCacheController authenticationCacheController,
                                     IEventTrackerService eventTrackerService)
        {
            _authenticationCacheController = authenticationCacheController;
            _eventTrackerService = eventTrackerService;
            _cts = new CancellationTokenSource();
            _continuousCTS = new CancellationTokenSource();
        }

        /// <summary>
        /// On a repeat call the old subscriptions are dropped first, so each message runs its
        /// handler once rather than once per Init.
        /// </summary>
        public void Init()
        {
            if (_isInitialized)
            {
                MessagingCenter.Unsubscribe<LoggedInUserModel>(this, "UserLoggedIn");
                MessagingCenter.Unsubscribe<LoggedInUserModel>(this, "UserLoggedOut");
                MessagingCenter.Unsubscribe<string>(this, "AppEnteringBackground");
                MessagingCenter.Unsubscribe<string>(this, "AppReturningToForeground");
            }

            MessagingCenter.Subscribe<LoggedInUserModel>(this, "UserLoggedIn", user =>
            {
                InitForUser(user);
            });
            MessagingCenter.Subscribe<LoggedInUserModel>(this, "UserLoggedOut", user =>
            {
                CleanUpForUser();
            });
            MessagingCenter.Subscribe<string>(this, "AppEnteringBackground", OnEnteringBackground);
            MessagingCenter.Subscribe<string>(this, "AppReturningToForeground", OnReturningToForeground);
          
            _isInitialized = true;
        }

        public async Task RefreshUserSession()
        {
            // The login service is resolved from the container on each call rather than injected.
            var service = IoC.Container.TryGet<ILoginService>();
            var options = LoginServiceOptionsHelper.BackgroundTaskJson(HttpClientType.PbClient);
            var refreshSessionResponse = await service.RefreshSession(options).ConfigureAwait(false);

            // Success also requires a Set-Cookie header, because every value this method stores
            // comes from cookies.
            if (refreshSessionResponse.IsSuccessStatusCode && refreshSessionResponse.Headers != null && refreshSessionResponse.Headers.Contains("Set-Cookie"))
            {
                Logger.Info("Session refresh successful");

                // SingleOrDefault throws if more than one Set-Cookie value contains ".PB". A
                // refresh with no .PB cookie triggers re-authentication instead of a cookie
                // update.
                if (string.IsNullOrWhiteSpace(refreshSessionResponse.Headers.GetValues("Set-Cookie").SingleOrDefault(x => x.Contains(".PB"))))
                {
                    Logger.Info(".PB authentication header is missing, so will attempt to TryReauthenticate");
                    await AuthenticationUtils.TryReauthenticate();
                }
                else
                {
                    Logger.Info(".PB authentication header is present so attempting extract");
                    ExtractAuthCookie(refreshSessionResponse.Headers);
                    UpdateSessionExpiryFromHeaders(refreshSessionResponse.Headers);
                }
            }
            else
            {
                // A failed refresh raises InvalidOperationException around the response's
                // exception; the spawned task catches and logs it.
                var ex = refreshSessionResponse.FailedException();
                Logger.Warn(ex, "Unable to refresh your session");
                throw new InvalidOperationException("Unable to refresh your session, please login again", ex);
            }
        }

        /// <summary>
        /// Leaves _sessionExpiry unchanged when there is no Set-Cookie header or no .SessionExpire
        /// cookie.
        /// </summary>
        public void UpdateSessionExpiryFromHeaders(HttpResponseHeaders headers)
        {
            Logger.Debug("UpdateSessionExpiryFromHeaders - Current Session Expiry: " + _sessionExpiry.ToString());
            IEnumerable<string> cookies = new List<string>();
            if (headers.TryGetValues("Set-Cookie", out cookies))
            {
                var sessionExpireCookie = cookies.FirstOrDefault(x => x.Contains(".SessionExpire"));

                if (!string.IsNullOrWhiteSpace(sessionExpireCookie))
                {
                    // For ".SessionExpire=<encoded time>; path=/" this takes everything after the
                    // first '='. The split at ';' then keeps "<encoded time>", which is
                    // URL-decoded.
                    string cookieValue = sessionExpireCookie.Substring(sessionExpireCookie.IndexOf('=') + 1);
                    string strExpiry = HttpUtility.UrlDecode(cookieValue.Split(';')[0]);
                    // The text is parsed with the device's current culture and read as UTC. If
                    // parsing fails, TryParse still assigns the field, setting it to
                    // DateTime.MinValue, so the next acting tick sees a large negative remaining
                    // time and refreshes.
                    DateTime.TryParse(strExpiry, CultureInfo.CurrentCulture,
                        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out _sessionExpiry);
                    Logger.Debug("UpdateSessionExpiryFromHeaders - Updated Session Expiry: " + _sessionExpiry.ToString());

                    _eventTrackerService.TrackEvent("HeaderSessionExpiryUpdated", new Dictionary<string, string>
                    {
                        {"CookieValue", cookieValue},
                        {"ExpiryValue", strExpiry}
                    });
                }
            }
        }

        /// <summary>
        /// Both the .PB and .HashPB cookies are required; a missing one throws before anything
        /// after it is cached. GetValues itself throws when no Set-Cookie header exists.
        /// </summary>
        public void ExtractAuthCookie(HttpResponseHeaders headers)
        {
            var cookies = headers.GetValues("Set-Cookie");

            var pbCookie = cookies.SingleOrDefault(x => x.Contains(".PB"));
            var pbAuthCookie = ExtractAuthCookie(pbCookie, ".PB");
            _authenticationCacheController.SetAuthCookie(pbAuthCookie);

            var hashPBCookie = cookies.SingleOrDefault(x => x.Contains(".HashPB"));
            var hashPBAuthCookie = ExtractAuthCookie(hashPBCookie, ".HashPB");
            _authenticationCacheController.SetHashPBCookie(hashPBAuthCookie);

            ApplyAuthCookieExpiry(pbCookie);
        }

        /// <summary>
        /// Returns the value between "name=" and the next ';'. For example, ".PB=abc123; path=/"
        /// gives "abc123".
        /// </summary>
        private string ExtractAuthCookie(string header, string cookieName)
        {
            if (string.IsNullOrWhiteSpace(header))
            {
                Logger.Error("Error in ExtractAuthCookie: " + cookieName + " authentication header is missing.");
                throw new InvalidOperationException("An unexpected error has occurred, please try again.", new Exception(cookieName + " authentication header is missing."));
            }

            header = header.Trim();
            Logger.Debug(cookieName + " Whole Cookie received, length=" + header.Length);
            
            const string cookiePrefix = "=";
            var separator = cookieName + cookiePrefix;

            // Ordinal search, so the cookie name must match exactly in case.
            var index = header.IndexOf(separator, StringComparison.Ordinal);
            if (index < 0)
            {
                Logger.Error("Error in ExtractAuthCookie: " + cookieName + " authentication header is missing.");
                throw new InvalidOperationException("An unexpected error has occurred, please try again.", new Exception("Authentication cookie is missing."));
            }

            index += separator.Length;
            // Assumes the value ends with ';'; with none, endIndex is -1 and Substring throws.
            var endIndex = header.IndexOf(";", index, StringComparison.Ordinal);

            var authCookie = header.Substring(index, endIndex - index);
            Logger.Debug(cookieName + " Auth part of Cookie extracted");

            return authCookie;
        }

        /// <summary>
        /// Reads the 29 characters after "expires=", the length of the RFC 1123 form "ddd, dd MMM
        /// yyyy HH:mm:ss GMT", and caches the result as UTC. When the header is null, Substring is
        /// skipped and TryParse(null) fails, so the 20-second fallback applies. A header too short
        /// for 29 characters throws into the catch, which also uses the fallback.
        /// </summary>
        private void ApplyAuthCookieExpiry(string pbHeader)
        {
            var defaultExpiry = DateTime.Now.AddSeconds(20);

            try
            {
                const string key = "expires=";
                var index = pbHeader?.IndexOf(key, StringComparison.OrdinalIgnoreCase) ?? 0;
                var validCookieExpiry = DateTime.TryParse(pbHeader?.Substring(index + key.Length, 29), out DateTime pbHeaderDateTimeValue);
                
                _authenticationCacheController.SetAuthCookieExpiry(validCookieExpiry ? pbHeaderDateTimeValue.ToUniversalTime() : defaultExpiry.ToUniversalTime());
            }
            catch (Exception)
            {
                _authenticationCacheController.SetAuthCookieExpiry(defaultExpiry);
            }
        }

        private void OnReturningToForeground(string timeStamp)
        {
            Logger.Debug("UserSessionController - OnReturningToForeground");
            _appInBackground = false;
        }

        /// <summary>
        /// Resetting the counter here gives each background stay its own allowance of
        /// MaxBackgroundRefresh acting ticks.
        /// </summary>
        private void OnEnteringBackground(string timeStamp)
        {
            Logger.Debug("UserSessionController - OnEnteringBackground");
            _appInBackground = true;
            _backgroundRefreshCount = 0;
        }

        /// <summary>
        /// Uses the current _continuousCTS, so a timer started after a logout runs under the fresh
        /// source.
        /// </summary>
        private void InitForUser(LoggedInUserModel userModel)
        {
            Logger.Debug("Initializing user session refreshing.");
            SpawnContinuousTask(_continuousCTS.Token, userModel);
        }

        /// <summary>
        /// Each source is cancelled before it is replaced. Timers and tasks that captured the old
        /// tokens therefore stop, while the next login gets live tokens.
        /// </summary>
        private void CleanUpForUser()
        {
            Logger.Debug("Clearing user related session refresher.");
            _cts.Cancel();
            _cts = new CancellationTokenSource();

            _continuousCTS.Cancel();
            _continuousCTS = new CancellationTokenSource();
        }

        /// <summary>
        /// Refreshes once immediately, then checks on each tick. For example, with the session
        /// expiring 10 minutes out, a tick skips the refresh (10 ≥ 3). Fourteen minutes later the
        /// remaining time is -4, so that tick refreshes.
        /// </summary>
        private void SpawnContinuousTask(CancellationToken token, LoggedInUserModel userModel = null)
        {
            Logger.Info("Spawning continuous task for refreshing user session data.");
            SpawnRefreshUserSessionTask();
            var useModel = userModel ?? AuthenticationHelper.LoggedInUser;

            Device.StartTimer(TimeSpan.FromMinutes(RefreshSessionCheckInterval), () =>
            {
                // Returning false ends the timer; this happens once the captured token is
                // cancelled or the user model reports logged out.
                if (!token.IsCancellationRequested && useModel.IsLoggedIn)
                {
                    // In the foreground every tick checks; in the background only the first
                    // MaxBackgroundRefresh ticks do, after which ticks are skipped until the app
                    // returns to the foreground.
                    if (!_appInBackground || _backgroundRefreshCount < MaxBackgroundRefresh)
                    {
                        var remainingTime = _sessionExpiry.Subtract(DateTime.UtcNow);
                        Logger.Debug($"Remaining Minutes: {remainingTime.TotalMinutes}");
                        if (remainingTime.TotalMinutes < ThresholdForSessionRefresh)
                        {
                            SpawnRefreshUserSessionTask();
                        }
                        else
                        {
                            Logger.Debug("Skipping as no need to refresh");
                        }

                        // Only ticks that act while backgrounded count toward the limit;
                        // foreground ticks leave the counter alone.
                        if (_appInBackground)
                        {
                            _backgroundRefreshCount++;
                        }
                       
                        return true;
                    }

                    // Skipped background ticks still return true, so the timer survives until the
                    // app returns to the foreground.
                    return true;
                }

                Logger.Info("Finishing continous task.");
                return false;
            });
        }

        private void SpawnRefreshUserSessionTask()
        {
            // The token is read before Task.Run, so this task stays tied to the source that was
            // current at spawn even after CleanUpForUser replaces _cts. Passing it to Task.Run
            // also keeps the delegate from starting if cancellation comes first.
            var ct = _cts.Token;
            Task.Run(async () =>
            {
                Logger.Info("Task to fetch user session data started.");
                try
                {
                    // Throws exception if cancellation was requested beforehand.
                    ct.ThrowIfCancellationRequested();
                    // Errors are logged here and not rethrown, so a failed refresh leaves the
                    // timer running for the next tick.
                    await RefreshUserSession();
                }
                catch (OperationCanceledException)
                {
                    Logger.Info("Refreshing user session task has been cancelled.");
                } 
                catch (Exception error)
                {
                    Logger.Error(error, "Exception has occured while refreshing user session in a task - ");
                }

                Logger.Info("Task to refresh user session ended.");
            }, ct).HandleFault("SpawnContinuousTask");
        }
    }
}
