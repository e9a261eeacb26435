/*
 * Profile of the signed-in user as returned by the service: name and contact details, role flags,
 * property count, identifiers and profile time zone.
 */
using Dranono.Mobile.Services.Common.Enums;
using System;

namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class LoggedInUserResponseModel
    {
        public string Forename { get; set; }
        public bool HasInstructed { get; set; }
        public bool HasMortgages { get; set; }
        public int Id { get; set; }
        public Guid? PublicUserId { get; set; }
        public bool IsAgent { get; set; }
        public bool IsAvAgent { get; set; }
        public bool IsBuyer { get; set; }
        public bool IsBuyerAgent { get; set; }
        public bool IsLoggedInUserCpe { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// DateTimeExtended uses a profile zone only when it is not NotSet and the user's Id is
        /// greater than zero.
        /// </summary>
        public IanaTimeZone ProfileTimeZone { get; set; }
        public int PropertyCount { get; set; }
        public string Surname { get; set; }
        public string Title { get; set; }
        public string Email { get; set; }
    }
}
