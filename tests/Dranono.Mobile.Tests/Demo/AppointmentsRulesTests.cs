using System;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.ViewModels;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// How an appointment's type and status names are read for the lists and the details.
    /// </summary>
    public class AppointmentsRulesTests
    {
        [Theory]
        [InlineData("VIEWING", AppointmentType.Viewing)]
        [InlineData("virtualValuation", AppointmentType.Valuation)]
        [InlineData("OpenDay", AppointmentType.OpenDay)]
        [InlineData("", AppointmentType.Viewing)]
        public void TypeNames_AreReadWhateverTheirCase_AnyOtherIsAViewing(string name, AppointmentType expected)
        {
            Assert.Equal(expected, AppointmentTypeHelper.GetType(name));
        }

        [Fact]
        public void AttendanceStatuses_AreViewingOnly()
        {
            Assert.Equal(AppointmentStatus.Unattended, AppointmentStatusHelper.GetStatus(AppointmentType.OpenDay, "unattended"));
            Assert.Throws<InvalidOperationException>(() => AppointmentStatusHelper.GetStatus(AppointmentType.Valuation, "UNATTENDED"));
            Assert.Throws<InvalidOperationException>(() => AppointmentStatusHelper.GetStatusPill(AppointmentType.Valuation, AppointmentStatus.ConfirmAttendance));
        }

        [Theory]
        [InlineData(AppointmentStatus.ConfirmAttendance, "Confirm attendance", StatusPillViewModelColor.Purple)]
        [InlineData(AppointmentStatus.PendingAttendanceConfirmation, "Confirm attendance", StatusPillViewModelColor.Purple)]
        [InlineData(AppointmentStatus.Attended, "Viewing attended", StatusPillViewModelColor.GreenInverted)]
        [InlineData(AppointmentStatus.Unattended, "Viewing unattended", StatusPillViewModelColor.GreyInverted)]
        public void ViewingAttendance_HasItsPill(AppointmentStatus status, string text, StatusPillViewModelColor color)
        {
            var pill = AppointmentStatusHelper.GetStatusPill(AppointmentType.Viewing, status);

            Assert.Equal(text, pill.Text);
            Assert.Equal(color, pill.Color);
        }
    }
}
