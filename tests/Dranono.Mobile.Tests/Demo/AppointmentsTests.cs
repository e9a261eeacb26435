using System;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// Demo mode: the appointments screen from the side menu, its three tabs and the details of an
    /// appointment, all from the demo appointments service.
    /// </summary>
    public class AppointmentsTests : IClassFixture<BackendServer>
    {
        private readonly BackendServer _backend;

        public AppointmentsTests(BackendServer backend)
        {
            _backend = backend;
        }

        /// <summary>
        /// The last screen printed under the name, up to the next one.
        /// </summary>
        private static string Screen(string output, string name)
        {
            var at = output.LastIndexOf("== " + name + " ==", StringComparison.Ordinal);
            Assert.True(at >= 0, name + " was not shown");
            var next = output.IndexOf("\n== ", at, StringComparison.Ordinal);
            return next < 0 ? output.Substring(at) : output.Substring(at, next - at);
        }

        [Fact]
        public void Appointments_FromTheMenu_ListTheUpcomingViewings_AndOpenOne()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowViewingsCommand", "run ItemSelectedCommand Appointments[1]");

            var upcoming = Screen(output, "AppointmentsUpcomingViewModel");
            Assert.Contains("Appointments (2):", upcoming);
            Assert.Contains("OtherPartyName=Mary Walters, ItemType=Viewing, AppointmentStatus=Confirmed, AgentId=1, BookingId=8", upcoming);
            Assert.Contains("IsLoadingMore: False", upcoming);
            var details = App.LastScreen(output);
            Assert.StartsWith("== AppointmentDetailsViewModel ==", details);
            Assert.Contains("AppointmentId: 8", details);
            Assert.Contains("StatusPill: Text=Viewing confirmed", details);
            Assert.Contains("OtherPartyName: Mary Walters", details);
        }

        [Fact]
        public void EachTab_HoldsItsOwnAppointments_WithOneDateHeaderADay()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowViewingsCommand", "set SelectedTabIndex 1", "set SelectedTabIndex 2");

            var upcoming = Screen(output, "AppointmentsUpcomingViewModel");
            Assert.Contains("FormattedTime=10:30, ShowDateHeader=True, PropertyId=8", upcoming);
            Assert.Contains("FormattedTime=11:00, PropertyId=8", upcoming);
            var requests = Screen(output, "AppointmentsRequestsViewModel");
            Assert.Contains("(tab 1 of AppointmentsListViewModel", requests);
            Assert.Contains("Appointments (1):", requests);
            Assert.Contains("OtherPartyName=Jamie Reid, ItemType=Viewing, AppointmentStatus=Requested, AgentId=1, BookingId=6", requests);
            var history = Screen(output, "AppointmentsHistoryViewModel");
            Assert.Contains("Appointments (5):", history);
            Assert.Contains("ItemType=Valuation, AppointmentStatus=Attended, AgentId=1, BookingId=1", history);
            Assert.Contains("ItemType=Viewing, AppointmentStatus=Attended, AgentId=1, BookingId=5", history);
        }

        [Fact]
        public void ARequestedViewing_OffersNeitherManagingNorTheCalendar()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowViewingsCommand", "set SelectedTabIndex 1", "run ItemSelectedCommand Appointments[1]");

            var details = App.LastScreen(output);
            Assert.Contains("AppointmentId: 6", details);
            Assert.Contains("StatusPill: Text=Viewing requested, Color=Purple", details);
            Assert.Contains("ShowManageAppointment: False", details);
            Assert.Contains("ShowAddEventToCalendar: False", details);
            Assert.Contains("ShowConfirmAttendance: False", details);
        }

        [Fact]
        public void History_AnAttendedValuationOpensThePropertyList_AViewingWithoutDetailsGivesTheAlert()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowViewingsCommand", "set SelectedTabIndex 2",
                "run ItemSelectedCommand Appointments[1]", "back", "run ItemSelectedCommand Appointments[2]");

            Assert.Contains("> PropertyListViewModel", output);
            Assert.Contains("[alert] Error: Could not get appointment details, please try again", output);
            Assert.Contains("AppointmentId: 2", App.LastScreen(output));
        }

        [Fact]
        public void MarkingAttendance_InDemoMode_GivesTheDemoAlert_AndLeavesTheList()
        {
            using var app = new App(_backend.Url);

            var output = app.RunDemo("menu", "run ShowViewingsCommand", "run ItemSelectedCommand Appointments[1]",
                "run AttendedCommand", "run NotAttendedCommand", "back");

            Assert.Equal(2, output.Split("[alert] Error: This functionality is not supported in demo mode.").Length - 1);
            var list = App.LastScreen(output);
            Assert.StartsWith("== AppointmentsUpcomingViewModel ==", list);
            Assert.Contains("AppointmentStatus=Confirmed, AgentId=1, BookingId=8", list);
        }
    }
}
