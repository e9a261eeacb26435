using System;
using System.Globalization;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Tests.Support;
using Xunit;

namespace Dranono.Mobile.Tests.Core
{
    /// <summary>
    /// The formatters the models and screens take from the container: prices, addresses and dates
    /// as the phone (en-GB) shows them.
    /// </summary>
    [Collection(InProcess.Name)]
    public class FormattersTests
    {
        public FormattersTests()
        {
            InProcess.Build();
            AuthenticationHelper.Reset();
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        }

        [Theory]
        [InlineData(250000, 200000, 300000, "Offers over", "", "£250,000")]
        [InlineData(0, 200000, 300000, null, "", "£200,000 - £300,000")]
        [InlineData(null, 200000, 300000, null, "Guide", "Guide £200,000 - £300,000")]
        [InlineData(null, 200000, 0, "Offers over", "", "Offers over")]
        [InlineData(null, null, null, null, "", "POA")]
        public void AListedPrice_IsTheMarketPrice_ElseTheRange_ElseTheText(int? market, int? min, int? max, string text, string prefix, string expected)
        {
            Assert.Equal(expected, IoC.Container.Get<IPriceFormatter>().From(market, min, max, text, "POA", prefix));
        }

        [Fact]
        public void ARent_ShowsItsPeriod()
        {
            var prices = IoC.Container.Get<IPriceFormatter>();

            Assert.Equal("£1,200 pcm", prices.From(1200m, RentFrequency.Monthly));
            Assert.Equal("£300 pcw", prices.From(300m, RentFrequency.Weekly));
            Assert.Equal("£14,400", prices.From(14400m, RentFrequency.Yearly));
            Assert.Equal("£1,200 pcm", prices.From(1200m, "pcm"));
            Assert.Equal("£250,000", prices.From("250000"));
        }

        [Theory]
        [InlineData("12", " Example Road ", "Birmingham", "B1 1AA", "12, Example Road, Birmingham, B1 1AA")]
        [InlineData(null, " High St ", "", "AB1 2CD", "High St, AB1 2CD")]
        [InlineData(" ", null, "Leeds", " ", "Leeds")]
        public void AnAddress_JoinsThePartsGiven(string number, string street, string town, string postcode, string expected)
        {
            Assert.Equal(expected, IoC.Container.Get<IAddressFormatter>().From(number, street, town, postcode));
        }

        [Theory]
        [InlineData(0, "HH:mm")]
        [InlineData(1, "'Yesterday'")]
        [InlineData(3, "dddd")]
        [InlineData(800, "d MMM yyyy")]
        public void AMessagesTimeStamp_IsTheTimeTodayThenTheDayThenTheDate(int daysAgo, string format)
        {
            var date = DateTime.UtcNow.AddDays(-daysAgo);

            var stamp = IoC.Container.Get<IDateFormatter>().ToString(date, DateTimeFormat.TimeStamp);

            Assert.Equal(TimeZoneInfo.ConvertTimeFromUtc(date, TimeZoneInfo.Local).ToString(format), stamp);
        }

        [Theory]
        [InlineData(30, "just now")]
        [InlineData(120, "a few minutes ago")]
        [InlineData(1800, "in the last hour")]
        [InlineData(5400, "1 hour ago")]
        [InlineData(20520, "5 hours ago")]
        [InlineData(129600, "yesterday")]
        [InlineData(302400, "3 days ago")]
        [InlineData(864000, "1 week ago")]
        [InlineData(1296000, "2 weeks ago")]
        [InlineData(3456000, null)]
        [InlineData(-3600, null)]
        public void AnOffersActionDate_IsTimeAgo_ThenTheDateAfterAMonthOrInTheFuture(int secondsAgo, string expected)
        {
            var date = DateTime.UtcNow.AddSeconds(-secondsAgo);

            var text = date.GetDateTimeExtended(IanaTimeZone.EuropeLondon).ToString(DateTimeFormat.TimeAgo, DateFormatStyle.Normal);

            Assert.Equal(expected ?? TimeZoneInfo.ConvertTimeFromUtc(date, TimeZoneInfo.Local).ToString("d"), text);
        }

        [Theory]
        [InlineData(IanaTimeZone.EuropeLondon, 7, "13:00")]
        [InlineData(IanaTimeZone.EuropeLondon, 1, "12:00")]
        [InlineData(IanaTimeZone.AustraliaPerth, 7, "20:00")]
        public void AnAppointmentsTime_IsThePropertysLocalTime(IanaTimeZone zone, int month, string expected)
        {
            var start = new DateTime(2026, month, 5, 12, 0, 0);

            Assert.Equal(expected, start.GetDateTimeExtended(zone).ToString(DateTimeFormat.Time24_NoAMPM, DateFormatStyle.Simple));
        }
    }
}
