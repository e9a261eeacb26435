using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Appointments.ViewModels.Helpers;
using Dranono.Mobile.Core.Common.Utils;
using Dranono.Mobile.Core.Diary.ViewModels;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using DetailHost = Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse.Host;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// The rules the appointment and availability screens rest on: who the other party is, when a
    /// cancellation may be sent, and which availability clashes with one already set.
    /// </summary>
    [Collection(InProcess.Name)]
    public class AppointmentsRulesTests
    {
        private static Appointment Viewing(int ownerId, int hostId, int viewerId) => new Appointment
        {
            Property = new Property { Owner = new Owner { UserId = ownerId }, Expert = new Expert { UserId = 2001, Contact = new Contact { Fullname = "Lee Partner" }, Phones = new List<Phone>() } },
            Host = new DetailHost { UserId = hostId, Contact = new Contact { Fullname = hostId == 2001 ? "Lee Partner" : "Owen Owner" }, Phones = new List<Phone> { new Phone { Number = "0121 496 0201", Primary = true } } },
            Viewer = new Viewer { UserId = viewerId, Contact = new Contact { Fullname = "Vic Viewer" } },
        };

        [Theory]
        [InlineData(AppointmentType.Viewing, 1002, 3101, 3101, 1002, "Owen Owner", "Owner", false)]
        [InlineData(AppointmentType.Viewing, 1002, 3102, 2001, 1002, "Lee Partner", "Local Property Partner", true)]
        [InlineData(AppointmentType.Viewing, 1001, 1001, 1001, 3001, "Vic Viewer", "Prospective buyer", false)]
        [InlineData(AppointmentType.Viewing, 1005, 1005, 2001, 3001, "Lee Partner", "Local Property Partner", true)]
        [InlineData(AppointmentType.Valuation, 1002, 1002, 0, 0, "Lee Partner", "Local Property Partner", true)]
        public void OtherParty_IsTheHostForTheViewer_TheViewerForTheHostingOwner_AndTheExpertForAValuation(
            AppointmentType type, int user, int owner, int host, int viewer, string name, string description, bool canCall)
        {
            var other = OtherPartyHelper.CalculateOtherParty(type, user, Viewing(owner, host, viewer));

            Assert.Equal(name, other.OtherPartyName);
            Assert.Equal(description, other.OtherPartyDescription);
            Assert.Equal(canCall, other.ShowCallOtherParty);
        }

        [Theory]
        [InlineData(null, "", false, "(optional)")]
        [InlineData(AppointmentCancellationReasonType.NoLongerInterested, "", true, "(optional)")]
        [InlineData(AppointmentCancellationReasonType.Other, " ", false, "(required)")]
        [InlineData(AppointmentCancellationReasonType.Other, "Moving away", true, "(required)")]
        [InlineData(AppointmentCancellationReasonType.NoLongerInterested, "251", false, "(optional)")]
        public void Cancel_NeedsAReason_ANoteForOther_AndANoteOf250CharactersAtMost(AppointmentCancellationReasonType? reason, string note, bool canContinue, string noteLabel)
        {
            InProcess.Build();
            var screen = new CancelAppointmentReasonViewModel(null, null);

            screen.SelectedReason = reason;
            screen.ReasonText = note == "251" ? new string('x', 251) : note;

            Assert.Equal(canContinue, screen.CanContinue);
            Assert.Equal(noteLabel, screen.ReasonTextOptional);
        }

        /// <summary>
        /// A one-off day set against a rule already there: the same day of a one-off, or a weekday
        /// of a repeated rule, with an end or without one.
        /// </summary>
        [Theory]
        [InlineData(10, 10, 10, true)]
        [InlineData(10, 10, 11, false)]
        [InlineData(1, 30, 10, true)]
        [InlineData(1, null, 10, true)]
        public async Task OneOffAvailability_ClashesWithAnExistingRule(int ruleFrom, int? ruleTo, int day, bool clashes)
        {
            InProcess.Build();
            var today = DateTime.UtcNow.Date;
            var repeated = ruleFrom != ruleTo;
            var rule = new DiaryRule
            {
                Id = 9001, EventType = EventType.Viewing, DateFrom = today.AddDays(ruleFrom), DateTo = ruleTo == null ? (DateTime?)null : today.AddDays(ruleTo.Value),
                Days = repeated ? new[] { (int)today.AddDays(10).DayOfWeek } : new int[0], Slots = new[] { "10:00 - 12:00" },
            };
            var screen = new AvailabilityDetailViewModel(null, new DateTimeWrapper())
            {
                DiaryProperties = new List<DiaryProperty> { new DiaryProperty { Id = 5002, Address = "30 Sample Crescent" } },
                AvailabilityDiaryRulesItems = new List<DiaryRule> { rule },
            };
            await screen.Initialize();

            screen.SelectAvailabilityTypeCommand.Execute(screen.AvailabilityTypes.Single(t => t.Text == "One-off"));
            screen.Date = today.AddDays(day);

            Assert.Equal(!clashes, screen.IsNotInConflict);
            Assert.Equal(clashes, screen.AvailabilityDiaryConflictsItems.Any());
            Assert.Equal(!clashes, screen.CanSaveAvailability);
        }
    }
}
