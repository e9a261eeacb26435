/*
 * Extension helpers that classify a failed Refit response: which exception best explains it, and
 * whether it was rejected for authentication.
 */
using System;
using System.Net;
using Refit;

namespace Dranono.Mobile.Services.Common.Http.Extensions
{
    public static class ApiResponseExtensions
    {
        public static Exception FailedException<T>(this ApiResponse<T> apiResponse)
        {
            // A 400 that carries the exception stored by ErrorDelegatingHandler means the request
            // never got a real server answer, so that exception is returned instead of Refit's API
            // error.
            if (apiResponse.StatusCode == HttpStatusCode.BadRequest && //final attempt
                //capture http connectivity exceptions
                apiResponse.RequestMessage.Properties.TryGetValue("PbRequestFinalExceptionThrown",out object exception) && exception is Exception ex)
            {
                return ex;
            }
            //defaults to api exceptions
            return apiResponse.Error;
        }

        public static bool IsAuthenticationError<T>(this ApiResponse<T> apiResponse)
        {
            return apiResponse.StatusCode == HttpStatusCode.Unauthorized || apiResponse.StatusCode == HttpStatusCode.Forbidden;
        }
    }
}
