/*
 * Converts a logged-in user response into the domain LoggedInUserModel by copying its fields one
 * to one.
 */
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Common.Authentication.Models.Extensions
{
    public static class LoggedInUserResponseModelExtensions
    {
        public static LoggedInUserModel MapToLoggedUserModel(this LoggedInUserResponseModel data)
        {
            // Object initializers run after the constructor, so Id, ProfileTimeZone and every
            // other listed property end up holding the response's values, whatever the constructor
            // set. A null data throws NullReferenceException at data.Id, because the method does
            // not check its argument.
            return new LoggedInUserModel(data.Id, "", IanaTimeZone.EuropeLondon)
            {
                Forename = data.Forename,
                HasInstructed = data.HasInstructed,
                HasMortgages = data.HasMortgages,
                Id = data.Id,
                PublicUserId = data.PublicUserId,
                IsAgent = data.IsAgent,
                IsAvAgent = data.IsAvAgent,
                IsBuyer = data.IsBuyer,
                IsBuyerAgent = data.IsBuyerAgent,
                IsLoggedInUserCpe = data.IsLoggedInUserCpe,
                Phone = data.Phone,
                ProfileTimeZone = data.ProfileTimeZone,
                PropertyCount = data.PropertyCount,
                Surname = data.Surname,
                Title = data.Title,
                Email = data.Email
            };
        }
    }
}
