using System;
using System.Globalization;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Xunit;

namespace Dranono.Mobile.Tests.Core
{
    /// <summary>
    /// The login screen's check for the demo log-in, the status pill an appointment's status text
    /// gives in the lists, the details and the home page, and the search's location.
    /// </summary>
    public class HelpersTests
    {
        [Theory]
        [InlineData("demomode", "DemoMode", true)]
        [InlineData("DEMOMODE", "DEMOMODE1", false)]
        [InlineData("DEMO", "DEMOMODE", false)]
        [InlineData("DEMOMODE", null, false)]
        [InlineData(null, null, false)]
        public void DemoLogin_IsDemoModeTwice_InAnyCase(string username, string password, bool expected)
        {
            Assert.Equal(expected, DemoModeHelper.IsDemoCredentials(username, password));
        }

        [Theory]
        [InlineData(AppointmentType.Valuation, "Requested", "Valuation requested", StatusPillViewModelColor.White)]
        [InlineData(AppointmentType.Valuation, "confirmed", "Valuation confirmed", StatusPillViewModelColor.Green)]
        [InlineData(AppointmentType.Valuation, "ATTENDED", "Valuation attended", StatusPillViewModelColor.GreenInverted)]
        [InlineData(AppointmentType.Valuation, "ReschedulePendingConfirmation", "Pending confirmation", StatusPillViewModelColor.White)]
        [InlineData(AppointmentType.Viewing, "RescheduleRequested", "Reschedule requested", StatusPillViewModelColor.Purple)]
        [InlineData(AppointmentType.Viewing, "PendingConfirmation", "Pending confirmation", StatusPillViewModelColor.White)]
        [InlineData(AppointmentType.OpenDay, "Cancelled", "Viewing cancelled", StatusPillViewModelColor.White)]
        public void AnAppointmentsStatus_ShowsThePillOfItsType(AppointmentType type, string status, string text, StatusPillViewModelColor color)
        {
            var pill = AppointmentStatusHelper.GetStatusPill(type, AppointmentStatusHelper.GetStatus(type, status));

            Assert.Equal((text, color), (pill.Text, pill.Color));
        }

        [Theory]
        [InlineData(AppointmentType.Valuation)]
        [InlineData(AppointmentType.Viewing)]
        public void AnUnknownStatus_Throws(AppointmentType type)
        {
            Assert.Throws<InvalidOperationException>(() => AppointmentStatusHelper.GetStatus(type, "Postponed"));
        }

        [Fact]
        public void TheSearchLocation_IsSentWithADecimalPoint_OnADeviceWithADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var coordinator = new SearchCoordinator();
                coordinator.UpdateLocation(-1.8904, 52.4862, "Birmingham");

                Assert.Equal(("52.4862", "-1.8904"), (coordinator.QueryModel.Latitude, coordinator.QueryModel.Longitude));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
