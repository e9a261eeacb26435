/*
 * Simulates the account profile API for demo mode without contacting a server. GetCustomerProfile
 * and UpdateCustomerProfile share the static DemoData.CustomerProfile object: the update writes
 * into it and the read returns it. Both wrap their result in a Refit ApiResponse with a 200 status
 * and a null error, so callers handle it like a successful call. Password reset, home address
 * lookup and account deletion raise DemoModeNotSupportedException.
 */
using System;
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
    /// <summary>
    /// Demo implementation of the profile service. Reads and updates succeed, and the other actions
    /// throw DemoModeNotSupportedException.
    /// </summary>
    public class ProfileDemoService : IProfileService
    {
        public async Task<ApiResponse<CustomerProfileResponseModel>> GetCustomerProfile()
        {
            // Returns the shared DemoData.CustomerProfile instance.
            var profile = DemoData.CustomerProfile;
            // Task.FromResult is already complete, so the await never yields and the method
            // finishes synchronously.
            return await Task.FromResult(new ApiResponse<CustomerProfileResponseModel>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, profile, null));
        }

        /// <summary>
        /// The update is kept in DemoData.CustomerProfile, so later GetCustomerProfile calls return
        /// it until the demo data are reset.
        /// </summary>
        public async Task<ApiResponse<string>> UpdateCustomerProfile(UpdateCustomerProfileRequestModel request)
        {
            // Fields are written onto the existing details object rather than replacing it, so a
            // profile reference obtained earlier also shows the new values. A null CustomerDetails
            // throws a NullReferenceException partway through, leaving the fields before it
            // unchanged.
            var details = DemoData.CustomerProfile.UserDetails;
            details.Title = request.CustomerDetails.Title;
            details.Forename = request.CustomerDetails.Forename;
            details.Middlename = request.CustomerDetails.Middlename;
            details.Surname = request.CustomerDetails.Surname;
            details.DateOfBirth = request.CustomerDetails.DateOfBirth;
            details.PhoneHome = request.CustomerDetails.PhoneHome;
            details.PhoneMobile = request.CustomerDetails.PhoneMobile;
            details.PhoneOther = request.CustomerDetails.PhoneOther;
            details.PrimaryContactNumber = request.CustomerDetails.PrimaryContactNumber;
            // The time zone comes from the request's top-level Timezone, not from CustomerDetails.
            details.TimeZone = request.Timezone;

            // Same in-place copy for the address. A null HomeAddress throws here, after the
            // details above are already updated.
            var address = DemoData.CustomerProfile.HomeAddress;
            address.NameNumber = request.HomeAddress.NameNumber;
            address.Street = request.HomeAddress.Street;
            address.Town = request.HomeAddress.Town;
            address.County = request.HomeAddress.County;
            address.Postcode = request.HomeAddress.Postcode;
            address.Country = request.HomeAddress.Country;

            // Success carries an empty string body.
            return await Task.FromResult(new ApiResponse<string>(new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = new HttpRequestMessage() }, string.Empty, null));
        }

        /// <summary>
        /// Throws directly instead of returning a faulted task, so the exception is raised at the
        /// call itself.
        /// </summary>
        public Task<ApiResponse<string>> SendPasswordReset([Header("PbRequestOptionsHeader")]string options, PasswordResetRequestModel request)
        {
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<CustomerProfileResponseModel.HomeAddressResponseModel>> GetHomeAddress()
        {
            // Throws at the call itself, like SendPasswordReset, rather than returning a faulted
            // task.
            throw new DemoModeNotSupportedException();
        }

        public Task<ApiResponse<string>> RequestAccountDeletion(RequestDeletionInputModel request)
        {
            // Throws immediately, so no deletion is recorded in the demo data.
            throw new DemoModeNotSupportedException();
        }
    }
}
