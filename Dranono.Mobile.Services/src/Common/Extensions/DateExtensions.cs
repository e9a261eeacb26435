/*
 * Converts DateTime values between UTC and IANA zones with the NodaTime TZDB provider, and reads a
 * zone's abbreviation at an instant. Kind is relabelled or ignored, never used to convert, so
 * callers must pass the intended UTC or wall-clock ticks.
 */
using System;
using System.Linq;
using NLog;
using NodaTime;
using NodaTime.TimeZones;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Services.Common.Extensions
{
    public static class DateExtensions
    {
        public static DateTimeExtended GetDateTimeExtended(this DateTime inputDate, IanaTimeZone? primaryTimeZone = null)
        {
            var utcDate = DateTime.SpecifyKind(inputDate, DateTimeKind.Utc);
            return primaryTimeZone == null
                ? new DateTimeExtended(utcDate, null)
                : new DateTimeExtended(utcDate, primaryTimeZone.Value.ToFriendlyString());
        }

        public static DateTime UtcToLocal(this DateTime dateTime, string ianaTimeZone)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
            {
                dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Utc);
            }

            try
            {
                // A MinValue input short-circuits and comes back as MinValue, with no zone lookup.
                if (DateTime.Compare(dateTime, DateTime.MinValue) == 0)
                {
                    return DateTime.MinValue;
                }

                var instant = Instant.FromDateTimeUtc(dateTime);
                var zone = DateTimeZoneProviders.Tzdb[ianaTimeZone];
                var zonedDateTime = instant.InZone(zone);
                return zonedDateTime.ToDateTimeUnspecified();
            }
            catch (Exception e) when (e is DateTimeZoneNotFoundException || e is ArgumentOutOfRangeException)
            {
                // Unknown zone ids and out-of-range conversions return default, which is
                // DateTime.MinValue; other exceptions are logged and rethrown.
                return default;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Wall-clock fields are resolved leniently: a time skipped by a forward change moves later
        /// by the length of the gap, and a repeated time takes its earlier occurrence.
        /// </summary>
        public static DateTime LocalToUtc(this DateTime dateTime, string ianaTimeZoneId)
        {
            try
            {
                var zone = DateTimeZoneProviders.Tzdb[ianaTimeZoneId];
                var localDateTime = LocalDateTime.FromDateTime(dateTime);
                var zonedDateTime = localDateTime.InZoneLeniently(zone);
                return zonedDateTime.ToDateTimeUtc();
            }
            catch (Exception e) when (e is DateTimeZoneNotFoundException || e is ArgumentOutOfRangeException)
            {
                // Only unknown zone ids and out-of-range values map to default; any other
                // exception propagates unlogged.
                return default;
            }
        }

        public static string UtcToIanaAbbreviation(this DateTime dateTimeUtc, string ianaTimeZone)
        {
            var dateTimeZoneProvider = DateTimeZoneProviders.Tzdb;
            // Ids.Any scans every TZDB id on each call; an unknown or null id falls back to
            // Europe/London.
            var effectiveIanaId = dateTimeZoneProvider.Ids.Any(t =>  t == ianaTimeZone) ? ianaTimeZone : "Europe/London";
            
            // Only Unspecified is relabelled; a Local value reaches Instant.FromDateTimeUtc, which
            // rejects non-UTC kinds with an ArgumentException.
            if (dateTimeUtc.Kind == DateTimeKind.Unspecified)
            {
                dateTimeUtc = new DateTime(dateTimeUtc.Ticks, DateTimeKind.Utc);
            }
            
            var instant = Instant.FromDateTimeUtc(dateTimeUtc);
            // Returns the zone interval's name, such as GMT or BST for Europe/London.
            var zoneIntervalName = dateTimeZoneProvider[effectiveIanaId].GetZoneInterval(instant).Name;

            return zoneIntervalName;
        }
        
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    }
}
