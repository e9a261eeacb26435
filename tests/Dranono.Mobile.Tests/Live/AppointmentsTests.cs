using System;
using System.Globalization;
using System.Linq;
using Dranono.Mobile.Tests.Support;
using Xunit;
using static Dranono.Mobile.Tests.Support.App;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// Live mode: the appointment tabs, an appointment's details and what the user does with it,
    /// and the diary availability, against the back-end stand-in. A test that changes the data
    /// starts a server of its own, as the change stays in the server's memory.
    /// </summary>
    public class AppointmentsTests : IClassFixture<BackendServer>
    {
        private static readonly string[] Seller = LoginTests.Login("sam.seller@example.com", "Seller-Pass-1");
        private static readonly string[] Buyer = LoginTests.Login("bea.buyer@example.com", "Buyer-Pass-1");
        private static readonly string[] Portfolio = LoginTests.Login("pat.portfolio@example.com", "Portfolio-Pass-1");

        private readonly BackendServer _backend;

        public AppointmentsTests(BackendServer backend)
        {
            _backend = backend;
        }

        /// <summary>
        /// The screen the app printed after the typed line (the n-th time it was typed), up to the
        /// next typed line.
        /// </summary>
        private static string Day(int daysFromNow) => DateTime.Today.AddDays(daysFromNow).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        [Fact]
        public void Tabs_HoldTheSellersUpcomingRequestedAndPastViewings_WithPillsAndBadges()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Seller.Concat(new[] { "menu", "run ShowViewingsCommand", "set SelectedTabIndex 1", "set SelectedTabIndex 2" }).ToArray());

            Assert.DoesNotContain("Could not get appointments", output);
            var upcoming = After(output, "run ShowViewingsCommand");
            Assert.Contains("BadgeCount: 1", upcoming);
            Assert.Contains($"[1] Date={Day(3)} 10:30", upcoming);
            Assert.Contains("OtherPartyName=Vic Viewer, ItemType=Viewing, AppointmentStatus=Confirmed, AgentId=2001, BookingId=7001, StatusPill={Text=Viewing confirmed, Color=Green}", upcoming);
            var requests = After(output, "set SelectedTabIndex 1");
            Assert.Contains("BadgeCount: 1", requests);
            Assert.Contains("BookingId=7002, StatusPill={Text=Pending confirmation, Color=White}", requests);
            var history = After(output, "set SelectedTabIndex 2");
            Assert.Contains("BadgeCount: 2", history);
            Assert.Contains($"[1] Date={Day(-2)} 14:00", history);
            Assert.Contains($"[2] Date={Day(-4)} 11:00", history);
            Assert.Contains("BookingId=7004, StatusPill={Text=Confirm attendance, Color=Purple}", history);
        }

        [Fact]
        public void Details_OfAViewingAndOfAValuationOutsideTheDiaryTrial_OfferToManageThem()
        {
            using var app = new App(_backend.Url);

            var output = app.Run(Buyer.Concat(new[]
            {
                "menu", "run ShowViewingsCommand", "run ItemSelectedCommand Appointments[1]", "back", "run ItemSelectedCommand Appointments[2]",
            }).ToArray());

            var viewing = After(output, "run ItemSelectedCommand Appointments[1]");
            Assert.Contains("PageTitle: Your Viewing", viewing);
            Assert.Contains("Address: 7 Sample Street, Solihull, B91 3AA", viewing);
            Assert.Contains("OtherPartyName: Owen Owner", viewing);
            Assert.Contains("AppointmentWithHeader: Viewing hosted by", viewing);
            Assert.Contains("ShowLocationDetails: True", viewing);
            var valuation = App.LastScreen(output);
            Assert.Contains("PageTitle: Your Valuation", valuation);
            Assert.Contains("Address: 3 Specimen Lane, Coventry, CV1 2AA", valuation);
            Assert.Contains("OtherPartyName: Lee Partner", valuation);
            Assert.Contains("OtherPartyDescription: Local Property Partner", valuation);
            Assert.Contains("ShowManageAppointment: True", valuation);
            Assert.Contains("ShowSalesforceTrialManagementMessage: False", valuation);
        }

        [Fact]
        public void Details_OfAValuationWhosePostcodeIsInTheDiaryTrial_ShowTheTrialMessageInsteadOfManaging()
        {
            using var app = new App(_backend.Url);

            var screen = App.LastScreen(app.Run(Portfolio.Concat(new[] { "menu", "run ShowViewingsCommand", "run ItemSelectedCommand Appointments[1]" }).ToArray()));

            Assert.StartsWith("== AppointmentDetailsViewModel ==", screen);
            Assert.Contains("Address: 8 Trial Close, Solihull, B91 1QT", screen);
            Assert.Contains("ShowManageAppointment: False", screen);
            Assert.Contains("ShowSalesforceTrialManagementMessage: True", screen);
        }

        [Fact]
        public void Accept_MovesTheRequestToUpcomingAsConfirmed_ThenAsksForAReview()
        {
            using var backend = new BackendServer();
            using var app = new App(backend.Url);

            var output = app.Run(Seller.Concat(new[]
            {
                "menu", "run ShowViewingsCommand", "set SelectedTabIndex 1", "run ItemSelectedCommand Appointments[1]", "run AcceptCommand",
                "run CancelReviewCommand", "set SelectedTabIndex 0",
            }).ToArray());

            Assert.Contains("ShowConfirmAppointment: True", After(output, "run ItemSelectedCommand Appointments[1]"));
            var review = After(output, "run AcceptCommand");
            Assert.Contains("> ReviewPopupViewModel", review);
            Assert.Contains("ReviewType: AfterAcceptingViewing", review);
            var requests = After(output, "run CancelReviewCommand");
            Assert.StartsWith("== AppointmentsRequestsViewModel ==", requests);
            Assert.Contains("Appointments (0):", requests);
            var upcoming = App.LastScreen(output);
            Assert.Contains("BadgeCount: 2", upcoming);
            Assert.Contains("BookingId=7002, StatusPill={Text=Viewing confirmed, Color=Green}", upcoming);
        }

        [Fact]
        public void PastViewings_MarkedAttendedAndNotAttended_ShowTheirNewStateInHistory()
        {
            using var backend = new BackendServer();
            using var app = new App(backend.Url);

            var output = app.Run(Seller.Concat(new[]
            {
                "menu", "run ShowViewingsCommand", "set SelectedTabIndex 2", "run ItemSelectedCommand Appointments[1]", "run AttendedCommand",
                "run ItemSelectedCommand Appointments[2]", "run NotAttendedCommand",
            }).ToArray());

            Assert.Contains("AppointmentHeader: Did the buyer attend this viewing?", After(output, "run ItemSelectedCommand Appointments[1]"));
            Assert.Contains("BookingId=7003, StatusPill={Text=Viewing attended, Color=GreenInverted}", After(output, "run AttendedCommand"));
            var history = App.LastScreen(output);
            Assert.StartsWith("== AppointmentsHistoryViewModel ==", history);
            Assert.Contains("BookingId=7003, StatusPill={Text=Viewing attended, Color=GreenInverted}", history);
            Assert.Contains("BookingId=7004, StatusPill={Text=Viewing unattended, Color=GreyInverted}", history);
        }

        [Fact]
        public void Cancel_WithoutAReason_SaysSo_WithOne_TakesTheAppointmentOutOfUpcoming()
        {
            using var backend = new BackendServer();
            using var app = new App(backend.Url);

            var output = app.Run(Buyer.Concat(new[]
            {
                "menu", "run ShowViewingsCommand", "run ItemSelectedCommand Appointments[3]", "run CancelCommand", "run CancelAppointmentCommand",
                "set SelectedReason NoLongerInterested", "run CancelAppointmentCommand", "run FinishCommand",
            }).ToArray());

            Assert.Contains("BookingId=7102", After(output, "run ShowViewingsCommand"));
            var refused = After(output, "run CancelAppointmentCommand");
            Assert.Contains("[toast] An unexpected error has occurred, please try again.", refused);
            Assert.Contains("CanContinue: False", refused);
            Assert.Matches(@"AppointmentDate: \w+day \d+ \w+ at \d+:\d\d", refused);
            Assert.Contains("HeaderText: Your viewing has been cancelled", After(output, "run CancelAppointmentCommand", 2));
            var upcoming = App.LastScreen(output);
            Assert.StartsWith("== AppointmentsUpcomingViewModel ==", upcoming);
            Assert.DoesNotContain("BookingId=7102", upcoming);
        }

        [Fact]
        public void Reschedule_ToATimeTheServerOffers_IsTheAppointmentsNewTimeInTheList()
        {
            using var backend = new BackendServer();
            using var app = new App(backend.Url);

            var output = app.Run(Buyer.Concat(new[]
            {
                "menu", "run ShowViewingsCommand", "run ItemSelectedCommand Appointments[1]", "run RescheduleCommand", "run SelectDateCommand VisibleDates[3]",
                "run SelectRequestableTimeCommand RequestableTimes[1]", "run RescheduleAppointmentCommand", "run RescheduleAppointmentCommand", "run FinishCommand", "back",
            }).ToArray());

            var offered = After(output, "run SelectDateCommand VisibleDates[3]");
            Assert.Contains("[1] Text=10:00, CalendarTime={From=10:00:00, To=10:30:00, Instant=True, Available=True}", offered);
            Assert.Contains("[1] Text=15:00, CalendarTime={From=15:00:00, To=15:30:00, Available=True}", offered);
            Assert.Contains("HeaderText: New date and time requested", After(output, "run RescheduleAppointmentCommand", 2));
            Assert.Contains("HasRearrangedDateFrom: True", After(output, "run FinishCommand"));
            var upcoming = App.LastScreen(output);
            Assert.Contains($"[1] Date={Day(3)} 15:00", upcoming);
            Assert.Contains("BookingId=7101, StatusPill={Text=Pending confirmation, Color=White}", upcoming);
        }

        [Fact]
        public void Availability_IsListed_AddedChangedAndCheckedForClashes_AndAnOpenDayTakesThePropertyPicked()
        {
            using var app = new App(_backend.Url);
            string day10 = Day(10), day12 = Day(12), day13 = Day(13);

            var output = app.Run(Portfolio.Concat(new[]
            {
                "menu", "run ShowDiaryCommand", "run CloseCommand",
                "run NavigateToEmptyStateCommand", "run SelectAvailabilityTypeCommand AvailabilityTypes[2]", $"set Date {day10}", "run NavigateToConflicsCommand", "back",
                $"set Date {day12}", $"set TimeTo {day12} 12:00", "run SaveCommand",
                "run EditAvailabilityCommand Items[1]", "run SelectAvailabilityDayCommand AvailabilityDays[5]", "run SaveCommand",
                "run NavigateToEmptyStateCommand", "run SelectAvailabilityTypeCommand AvailabilityTypes[3]", "run SelectPropertyCommand", "run SelectPropertyCommand Items[2]",
                "run NavigateToHelpCommand", "back", $"set Date {day13}", "run SaveCommand",
                "back", "menu", "run ShowDiaryCommand",
            }).ToArray());

            Assert.Contains("> StoryViewModel", After(output, "run ShowDiaryCommand"));
            var first = After(output, "run CloseCommand");
            Assert.Contains("[1] RuleId=9001, CanEditAvailability=True, GroupTitle=Repeated:, DateText=Fri 1 Mar - Until further notice, DetailTitle1=Days set:, DetailText1=Sat  Sun", first);
            Assert.Contains("[2] RuleId=9002", first);
            var clash = After(output, $"set Date {day10}");
            Assert.Contains("CanSaveAvailability: False", clash);
            Assert.Contains("IsNotInConflict: False", clash);
            var conflicts = After(output, "run NavigateToConflicsCommand");
            Assert.Contains("== AvailabilityDiaryConflictsViewModel ==", conflicts);
            // When day 10 falls on a weekend, the repeated rule 9001 is listed first.
            Assert.Contains("RuleId=9002, GroupTitle=One-off:", conflicts);
            Assert.Contains("DetailText1=09:00 - 12:00", After(output, "run SaveCommand"));
            Assert.Contains("DetailText1=Fri  Sat  Sun", After(output, "run SaveCommand", 2));
            Assert.Contains("[2] PropertyId=5003, Address=8 Trial Close, Solihull, B91 1QT", After(output, "run SelectPropertyCommand"));
            Assert.Contains("SelectedPropertyAddress: 8 Trial Close, Solihull, B91 1QT", After(output, "run SelectPropertyCommand Items[2]"));
            Assert.Contains("> AvailabilityHelpViewModel", After(output, "run NavigateToHelpCommand"));
            var again = After(output, "run ShowDiaryCommand", 2);
            Assert.DoesNotContain("StoryViewModel", again);
            Assert.Contains("GroupTitle=Open day:", again);
            Assert.Contains("DetailTitle1=Address, DetailText1=8 Trial Close, Solihull, B91 1QT", again);
            Assert.Equal(4, again.Split("RuleId=").Length - 1);
        }
    }
}
