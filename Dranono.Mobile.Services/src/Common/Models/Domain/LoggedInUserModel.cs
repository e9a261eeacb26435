using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Common.Models.Domain
{
    /// <summary>
    /// The signed-in user. Id 0 is the placeholder for nobody signed in.
    /// </summary>
    public class LoggedInUserModel
    {
        public LoggedInUserModel(int id, string email, IanaTimeZone profileTimeZone)
        {
            Id = id;
            Email = email;
            ProfileTimeZone = profileTimeZone;
        }

        public int Id { get; set; }
        public Guid? PublicUserId { get; set; }
        public string Email { get; set; }
        public IanaTimeZone ProfileTimeZone { get; set; }
        public string Title { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string Phone { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public bool HasInstructed { get; set; }
        public bool HasMortgages { get; set; }
        public bool IsAgent { get; set; }
        public bool IsAvAgent { get; set; }
        public bool IsBuyer { get; set; }
        public bool IsBuyerAgent { get; set; }
        public bool IsLoggedInUserCpe { get; set; }
        public bool UpcomingValuationsAvailable { get; set; }
        public bool OptedInSavePropertiesEmails { get; set; }
        public bool IsDemoModeEnabled { get; set; }
        public int? PropertyCount { get; set; }
        public int? DefaultPropertyId { get; set; }
        public List<int> PropertyIdList { get; } = new List<int>();
        public bool HasSinglePropertyLive { get; set; }
        public bool HasAtLeastOnePropertyLive { get; set; }
        public int? UpcomingAppointments { get; set; }
        public int? RequestedAppointments { get; set; }

        public bool IsLoggedIn => Id > 0;
        public bool HasProperties => PropertyCount > 0;
        public bool HasMultipleProperties => PropertyCount > 1;
    }
}
