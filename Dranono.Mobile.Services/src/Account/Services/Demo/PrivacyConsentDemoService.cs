/*
 * Implements IPrivacyConsentService with canned data for demo mode, without any network call. Each
 * supported method wraps a fixed payload in a Refit ApiResponse with status 200 and no error.
 * Callers therefore take the success path every time. Nothing is stored between calls, so updates
 * never change what later reads return.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;
using Dranono.Mobile.Services.Account.Services.Interfaces;
using Dranono.Mobile.Services.Common.Exceptions;
using Refit;

namespace Dranono.Mobile.Services.Account.Services.Demo
{
    public class PrivacyConsentDemoService : IPrivacyConsentService
    {
        /// <summary>
        /// This reports true whatever options are passed.
        /// </summary>
        public async Task<ApiResponse<bool>> HasUserSetMarkingConsents(string options)
        {
            // Task.FromResult is already complete, so the await returns at once. The third
            // argument, null, means the response carries no ApiException.
            return await Task.FromResult(
                new ApiResponse<bool>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, true, null));
        }

        public async Task<ApiResponse<MarketingConsentResponseModel>>
            GetMarketingConsents(string options)
        {
            // Returns four channels (email, sms, phone, post), all false, with a fixed SavedAt
            // value.
            var responseModel = new MarketingConsentResponseModel
            {
                SavedAt = new DateTime(2018, 5, 24),
                MarketingOptions = new List<MarketingOptionsItemResponseModel>
                {
                    new MarketingOptionsItemResponseModel
                        {Key = "email", Label = "Email", Value = false},
                    new MarketingOptionsItemResponseModel
                        {Key = "sms", Label = "SMS", Value = false},
                    new MarketingOptionsItemResponseModel
                        {Key = "phone", Label = "Phone", Value = false},
                    new MarketingOptionsItemResponseModel
                        {Key = "post", Label = "Post", Value = false}
                }
            };
            // The message's RequestMessage is set so the ApiResponse wraps a response with a
            // non-null request.
            return await Task.FromResult(new ApiResponse<MarketingConsentResponseModel>(
                new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, responseModel, null));
        }

        public async Task<ApiResponse<IEnumerable<ThirdPartyConsentResponseModel>>>
            GetThirdPartyConsents()
        {
            // Returns two third-party entries, both with Consent false. Their LogoUrl values are
            // relative paths.
            var responseModel = new List<ThirdPartyConsentResponseModel>
            {
                new ThirdPartyConsentResponseModel
                {
                    ConsentType = "AdvancedConveyancing",
                    Consent = false,
                    Description = "My Home Move",
                    LogoUrl = "/logos/conveyancing-v2.png"
                },
                new ThirdPartyConsentResponseModel
                {
                    ConsentType = "MortgageAdviceBureau",
                    Consent = false,
                    Description = "Mortgage Advice Bureau",
                    LogoUrl = "/mab/mab-logo-colour.png"
                }
            };
            return await Task.FromResult(
                new ApiResponse<IEnumerable<ThirdPartyConsentResponseModel>>(
                    new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, responseModel, null));
        }

        public async Task<ApiResponse<PrivacyConsentResponseModel>> GetOtherConsents(string options)
        {
            // The model is default-constructed, so all of its properties keep their default
            // values.
            return await Task.FromResult(
                new ApiResponse<PrivacyConsentResponseModel>(
                    new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, new PrivacyConsentResponseModel(),
                    null));
        }

        /// <summary>
        /// The method is not async, so this exception reaches the caller when the method is called,
        /// not when the task is awaited.
        /// </summary>
        public Task<ApiResponse<string>> GetPrivacySource()
        {
            throw new DemoModeNotSupportedException();
        }

        /// <summary>
        /// The options, request and updateSource arguments are ignored. A later
        /// GetMarketingConsents call still returns every channel as false.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateMarketingConsents(string options,
            IList<MarketingOptionsItemResponseModel> request, string updateSource)
        {
            // The response is 200 with an empty string as content.
            return await Task.FromResult(new ApiResponse<string>(
                new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        public async Task<ApiResponse<IEnumerable<ThirdPartyConsentResponseModel>>>
            UpdateThirdPartyConsents(UpdateThirdPartyConsentsRequestModel request)
        {
            // The result is an empty list, not the consents from the request.
            var responseModel = new List<ThirdPartyConsentResponseModel>();
            return await Task.FromResult(
                new ApiResponse<IEnumerable<ThirdPartyConsentResponseModel>>(
                    new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, responseModel, null));
        }

        public async Task<ApiResponse<string>> UpdateOtherConsents(string options,
            UpdatePrivacyConsentRequestModel request)
        {
            // Like UpdateMarketingConsents, this ignores its inputs and returns 200 with an empty
            // string.
            return await Task.FromResult(new ApiResponse<string>(
                new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }
    }
}
