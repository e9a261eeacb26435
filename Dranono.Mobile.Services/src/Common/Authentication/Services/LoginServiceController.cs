/*
 * Runs the login flow against the login API and turns each outcome into a LoginResultModel. Login
 * checks connectivity and input, resets the cached auth values, and calls DoLogin. DoLogin posts
 * the request; on success it hands the cookie headers to the session controller, and otherwise it
 * throws a typed exception chosen from the response. Login catches each exception type and builds
 * the matching result, and on success it saves the email and password to secure storage.
 * InvalidateUser wipes the caches and secure storage but keeps the install date, onboarding type
 * and username; LogOff only logs a failed logoff.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Refit;
using NLog;
using Dranono.Mobile.Services.Common.Authentication.Models.Domain;
using Dranono.Mobile.Services.Common.Authentication.Models.Request;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Exceptions;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Services.Common.Services.Storage.Secure;
using MvvmCross;

namespace Dranono.Mobile.Services.Common.Authentication.Services
{
    public class LoginServiceController : ILoginServiceController
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly ILoginService _loginService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IUserSessionController _userSessionController;
        private readonly IAuthenticationCacheController _authenticationCacheController;
        private readonly ISecureStorageService _secureStorageService;
        private readonly ICacheStorageService _cacheStorageService;
        private readonly IEventTrackerService _eventTrackerService;

        public LoginServiceController(ILoginService loginService,
                                      IHttpClientFactory httpClientFactory,
                                      IUserSessionController userSessionController,
                                      IAuthenticationCacheController authenticationCacheController,
                                      ISecureStorageService secureStorageService,
                                      ICacheStorageService cacheStorageService,
                                      IEventTrackerService eventTrackerService)
        {
            _loginService = loginService;
            _httpClientFactory = httpClientFactory;
            _userSessionController = userSessionController;
            _authenticationCacheController = authenticationCacheController;
            _secureStorageService = secureStorageService;
            _cacheStorageService = cacheStorageService;
            _eventTrackerService = eventTrackerService;
        }

        /// <summary>
        /// Each catch turns its exception type into a failed result. Success is true only when
        /// DoLogin returns and both secure-storage writes finish.
        /// </summary>
        public async Task<LoginResultModel> Login(LoginRequest request, HttpRequestTaskType taskType = HttpRequestTaskType.UserInitialised)
        {
            try
            {

                // Connectivity is checked first, so no request is sent while offline. The
                // OfflineException comes back as a result with IsOffline set to true.
                if (!ServiceGlobals.IsInternetConnected())
                    throw new OfflineException("You must be online to login, please go online and try again.");

                // Null counts as empty here. This LoginException has no inner exception, so its
                // catch returns the message without tracking anything.
                if (string.IsNullOrEmpty(request.Email) ||
                    string.IsNullOrEmpty(request.Password))
                    throw new LoginException("E-mail or password not provided!");

                // Blanks the cached cookie and expiry before the request, so a failed attempt does
                // not leave the earlier cookie in the cache.
                _authenticationCacheController.Reset();
                await DoLogin(request, taskType).ConfigureAwait(false);

                // Reached only after DoLogin returns. If either write throws, the general catch
                // reports failure even though the server accepted the login.
                var secureStorage = Mvx.IoCProvider.Resolve<ISecureStorageService>();
                await secureStorage.StoreString("Username_en-GB", request.Email);
                await secureStorage.StoreString("Password", request.Password);
            }
            catch (OfflineException offline)
            {
                return new LoginResultModel() { Success = false, Message = offline.Message, IsOffline = true };
            }
            catch (LoginException login)
            {
                // Only LoginExceptions built with an inner exception are tracked here, which means
                // the WebException and unknown-error paths of DoLogin. The unauthorized path has
                // already tracked its exception and throws with a null inner exception.
                if (login.InnerException != null)
                {                    
                    var errorDictionary = new System.Collections.Generic.Dictionary<string, string>
                    {
                        {"TimeStamp", DateTime.Now.ToString() },
                        {"Error", login.InnerException.Message }
                    };

                    _eventTrackerService.TrackException(login.InnerException, EventAreaTypes.Login,
                        $"LoginService.Login", login.Message, errorDictionary);
                }

                return new LoginResultModel() { Success = false, Message = login.Message };
            }
            catch (LoginValidationException)
            {
                // Details the server does not recognise also clear the local user state through
                // InvalidateUser before the result is returned.
                _eventTrackerService.TrackEvent("LoginFailedDetailsNotRecognised");
                await InvalidateUser();
                return new LoginResultModel() { Success = false, IsUnrecognised = true, Message = "Sorry, we don't recognize your account details, please try again." };
            }
            catch (EmailNotValidatedException email)
            {
                _eventTrackerService.TrackEvent("LoginFailedEmailNotValidated");
                return new LoginResultModel() { Success = false, Message = email.Message };
            }
            catch (CaptchaRequiredException)
            {
                _eventTrackerService.TrackEvent("LoginFailedCaptchaRequired");
                return new LoginResultModel() { Success = false, Message = "Captcha required. Please visit your account on www.homeagency.example before continuing." };
            }
            catch (System.Exception e)
            {
                // Catches everything else, including failures from the secure-storage writes. It
                // reports the same details both as an event and as an exception.
                var dictionary = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"TimeStamp", DateTime.Now.ToString() },
                    {"Username", request.Email },
                    {"Message", e.Message }
                };
                _eventTrackerService.TrackEvent("LoginFailedWithUnexpectedError", dictionary);

                _eventTrackerService.TrackException(e, EventAreaTypes.Login, "LoginService.Login", e.Message, dictionary);
                return new LoginResultModel() { Success = false, Message = "An unexpected error has occurred, please try again." };
            }

            return new LoginResultModel() { Success = true };
        }

        /// <summary>
        /// Uses the authenticated PbClient options, unlike DoLogin. A failed response is logged,
        /// not thrown, and no local state is cleared here.
        /// </summary>
        public async Task LogOff()
        {
            var pbOptions = LoginServiceOptionsHelper.UserTaskJson(HttpClientType.PbClient);
            var logOffResult = await _loginService.LogOff(pbOptions);
            if (!logOffResult.IsSuccessStatusCode)
            {
                var exc = logOffResult.FailedException();
                logger.Error(exc);
            }
        }

        public async Task InvalidateUser()
        {
            // These two resets run outside the try, so their exceptions reach the caller; only the
            // storage work below is wrapped.
            _authenticationCacheController.Reset();
            _httpClientFactory.Reset();

            try
            {
                // The three kept values must be read before the ClearAll and RemoveAll below, or
                // they would be lost along with everything else.
                var ukUsername = await _secureStorageService.FetchString("Username_en-GB");
                var installDate = _cacheStorageService.Get<DateTime>("InstallDate");
                var onboardingUserType = _cacheStorageService.Get<OnboardingUserType>("OnboardingUserType");

                _cacheStorageService.ClearAll();
                await _secureStorageService.RemoveAll();

                _cacheStorageService
                    .Add("InstallDate", installDate);

                // The onboarding type is written back as its int value.
                _cacheStorageService
                    .Add("OnboardingUserType", (int)onboardingUserType);

                // An empty or missing username is not written back, and the password is never
                // restored.
                if (!string.IsNullOrEmpty(ukUsername))
                { 
                    await _secureStorageService.StoreString("Username_en-GB", ukUsername);
                }
            }
            catch (ObjectDisposedException objExc)
            {
                // Both catches record the same BlobCacheError event with the exception message,
                // and neither rethrows.
                var dictionary = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Area", "LoginService.InvalidateUser" },
                    {"Error", objExc.Message }
                };
                _eventTrackerService.TrackEvent("BlobCacheError", dictionary);

            }
            catch (Exception exc)
            {
                var dictionary = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Area", "LoginService.InvalidateUser" },
                    {"Error", exc.Message }
                };
                _eventTrackerService.TrackEvent("BlobCacheError", dictionary);
            }
        }

        /// <summary>
        /// Turns the login response into either a stored session or a thrown exception, and the
        /// first matching branch wins. Both option variants use PbClientWithoutAuth and differ only
        /// in task type.
        /// </summary>
        private async Task DoLogin(LoginRequest request, HttpRequestTaskType requestTaskType)
        {
            var options = requestTaskType == HttpRequestTaskType.UserInitialised
                ? LoginServiceOptionsHelper.UserTaskJson(HttpClientType.PbClientWithoutAuth)
                : LoginServiceOptionsHelper.BackgroundTaskJson(HttpClientType.PbClientWithoutAuth);

            var loginResult = await _loginService.Login(options, request).ConfigureAwait(false);

            // A success status alone is not enough: the response must also carry a Set-Cookie
            // header, or it falls through to the failure branches.
            var loginSucceed = loginResult.IsSuccessStatusCode &&
                loginResult.Headers != null && loginResult.Headers.Contains("Set-Cookie");

            // Computed before branching, although the success path does not use it.
            var loginException = loginResult.FailedException();

            if (loginSucceed)
            {
                logger.Info("Login successful, extracting data from headers");
                _userSessionController.ExtractAuthCookie(loginResult.Headers);
                _userSessionController.UpdateSessionExpiryFromHeaders(loginResult.Headers);
                _eventTrackerService.TrackEvent("LoginSuccess");
            }
            else if (loginException is UnauthorizedAccessException)
            {
                // Tracked here under the LoginUnauthorized type. The LoginException gets a null
                // inner exception so that Login does not track it a second time.
                _eventTrackerService.TrackException(loginException, EventAreaTypes.Login, TrackedErrorTypes.LoginUnauthorized, "DoLogin");
                throw new LoginException("Username or password is invalid", null);
            }
            else if (loginException is WebException)
            {
                // The WebException is kept as the inner exception so that Login's catch tracks it.
                throw new LoginException("An error occurred whilst connecting to the server, please check your connection and try again.", loginException);
            }
            else if ((loginResult.Error as ApiException)?.Content?.Contains("Your email address must be validated before you can login.") == true)
            {
                // This branch and the next two match text inside the API error content, so they
                // depend on the exact server wording. They run before the status check, so a 400
                // whose content contains "ValidationError" throws LoginValidationException, not
                // the invalid-credentials error.
                throw new EmailNotValidatedException();
            }
            else if ((loginResult.Error as ApiException)?.Content?.Contains("Captcha required") == true)
            {
                throw new CaptchaRequiredException();
            }
            else if ((loginResult.Error as ApiException)?.Content?.Contains("ValidationError") == true)
            {
                throw new LoginValidationException();
            }
            else if (loginResult.StatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 that matched none of the texts above is reported as invalid credentials.
                throw new LoginException("Username or password is invalid", null);
            }
            else
            {
                // Any response that no earlier branch matched ends here, with FailedException's
                // result as the inner exception.
                throw new LoginException("An unknown error occurred during login, please try again.", loginException);
            }
        }
    }

    /// <summary>
    /// Builds the JSON options header for the login API calls. Both methods set the Idempotent
    /// retry policy and differ only in RequestTaskType.
    /// </summary>
    public static class LoginServiceOptionsHelper
    {
        public static string UserTaskJson(HttpClientType client)
        {
            var options = new HttpServiceOptions
            {
                ClientType = client,
                RequestTaskType = HttpRequestTaskType.UserInitialised,
                RetryPolicy = RetryPolicyType.Idempotent
            };

            return options.ToJson();
        }

        public static string BackgroundTaskJson(HttpClientType client)
        {
            var options = new HttpServiceOptions
            {
                ClientType = client,
                RequestTaskType = HttpRequestTaskType.Background,
                RetryPolicy = RetryPolicyType.Idempotent
            };

            return options.ToJson();
        }
    }
}
