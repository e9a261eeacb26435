/*
 * Wraps one UTC instant with its conversion into two time zones. The user's zone comes from the
 * logged-in user's profile, or else from the device's system zone; the local zone is optional and
 * passed in by the caller. The constructor computes both conversions and their abbreviations once
 * and exposes them as read-only properties. Formatting goes to an IDateFormatter resolved from the
 * IoC container, which receives the whole object.
 */
using System;
using System.Linq;
using NodaTime;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Services.Common.Models
{
    public class DateTimeExtended
    {
        public const string DefaultIanaTimeZoneId = "Europe/London";
        private readonly IDateFormatter _formatter;

        public string LocalIanaTimeZoneId { get; }
        public string UserIanaTimeZoneId { get; }
        public DateTime UtcDateTime { get; }
        public DateTime LocalDateTime { get; }
        public DateTime UserDateTime { get; }
        public string LocalTimeZoneAbbreviation { get; }
        public string UserTimeZoneAbbreviation { get; }

        public DateTimeExtended(DateTime utcDateTime, string ianaTimezoneId = null)
        {
            UtcDateTime = utcDateTime;
            UserIanaTimeZoneId = GetUserIanaTimeZoneId();
            UserDateTime = utcDateTime.UtcToLocal(UserIanaTimeZoneId);
            // This treats a missing logged-in user like a user with Id zero or less.
            UserTimeZoneAbbreviation = GetUserIanaTimeZoneIdAbbreviation(UtcDateTime, UserIanaTimeZoneId);

            // Without an explicit zone, LocalIanaTimeZoneId and LocalTimeZoneAbbreviation stay
            // null and LocalDateTime stays default(DateTime).
            if (ianaTimezoneId != null)
            {
                // An id that is not among the tzdb provider's Ids is replaced by
                // DefaultIanaTimeZoneId before conversion.
                LocalIanaTimeZoneId = GetIanaTimeZoneIdOrDefault(ianaTimezoneId);
                LocalDateTime = utcDateTime.UtcToLocal(LocalIanaTimeZoneId);
                LocalTimeZoneAbbreviation = UtcDateTime.UtcToIanaAbbreviation(LocalIanaTimeZoneId);
            }

            _formatter = IoC.Container.Get<IDateFormatter>();
        }

        public DateTimeExtended(DateTime utcDateTime, IanaTimeZone ianaTimezone) : this(utcDateTime, ianaTimezone.ToFriendlyString())
        {
        }

        private static string GetUserIanaTimeZoneId()
        {
            var user = AuthenticationHelper.LoggedInUser;

            // The profile zone is used only for a user with a positive Id and a zone other than
            // NotSet; otherwise the system default tzdb zone applies, with DefaultIanaTimeZoneId
            // used only if that id is null.
            if (user != null && user.Id > 0 && user.ProfileTimeZone != IanaTimeZone.NotSet)
            {
                return user.ProfileTimeZone.ToFriendlyString();
            }

            return DateTimeZoneProviders.Tzdb.GetSystemDefault().Id ?? DefaultIanaTimeZoneId;
        }

        private string GetUserIanaTimeZoneIdAbbreviation(DateTime dateTimeUtc, string ianaTimeZone)
        {
            return AuthenticationHelper.LoggedInUser?.Id > 0
                ? dateTimeUtc.UtcToIanaAbbreviation(ianaTimeZone)
                : TimeZoneInfo.Local.DaylightName;
        }

        private string GetIanaTimeZoneIdOrDefault(string ianaTimeZone)
        {
            return DateTimeZoneProviders.Tzdb.Ids.Any(t => t == ianaTimeZone) ? ianaTimeZone : DefaultIanaTimeZoneId;
        }

        public string ToString(DateTimeFormat format, DateFormatStyle style = DateFormatStyle.Normal)
        {
            return _formatter.ToString(format, this, style);
        }
    }
}
