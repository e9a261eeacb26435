using System;
using System.Linq;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Property.Enums;
using Xunit;

namespace Dranono.Mobile.Tests.Services
{
    /// <summary>
    /// EnumHelper: the texts the screens show for the app's option values.
    /// </summary>
    public class EnumHelperTests
    {
        [Fact]
        public void Options_ShowTheirText_NullOrNoneShowsNothing()
        {
            Assert.Equal("Offers in the region of", PriceQualifier.Oiro.ToFriendly());
            Assert.Equal("", PriceQualifier.Default.ToFriendly());
            Assert.Equal("Unknown price qualifier", ((PriceQualifier)99).ToFriendly());
            Assert.Equal("Repeated", ((AvailabilityTypes?)AvailabilityTypes.RepeatedDay).ToFriendly());
            Assert.Equal("", ((AvailabilityTypes?)null).ToFriendly());
            Assert.Equal("Part-Furnished", ((Furnished?)Furnished.PartFurnished).ToFriendly());
            Assert.Equal("12+ months", ((LettingTerm?)LettingTerm.OneYearOrMore).ToFriendly());
            Assert.Equal("", ((AppointmentCancellationReasonType?)null).ToFriendly());
        }

        /// <summary>
        /// Logging in picks the user's phone number by reading the primary contact type's text
        /// back as the type.
        /// </summary>
        [Theory]
        [InlineData("Home", ContactNumberType.Home)]
        [InlineData("Mobile", ContactNumberType.Mobile)]
        [InlineData("Work", ContactNumberType.Other)]
        public void PrimaryContactType_ReadsBackFromItsText(string sent, ContactNumberType expected)
        {
            var text = ((ContactNumberType?)Enum.Parse<ContactNumberType>(sent)).ToFriendly();

            Assert.True(Enum.TryParse<ContactNumberType>(text, true, out var read));
            Assert.Equal(expected, read);
        }

        [Theory]
        [InlineData(false, false, "Booked in error|I’m no longer available|Other")]
        [InlineData(true, false, "I’m no longer available|Other")]
        [InlineData(true, true, "I’ve booked with another agent|I’m no longer available|I need a different type of valuation|I need to reschedule|Other")]
        public void CancellationReasons_DependOnSellerAndValuation_OtherLast(bool isSeller, bool isValuation, string expected)
        {
            var reasons = AppointmentCancellationReasonHelper.GetAppointmentCancellationReasonsList(isSeller, isValuation);

            Assert.Equal(expected, string.Join("|", reasons.Select(x => x.Key)));
            Assert.All(reasons, x => Assert.Equal(x.Key, x.Value.ToFriendly()));
        }
    }
}
