/*
 * Models one availability rule from the diary payload: the days, the date range, the slot strings
 * and the event type. GetAvailabilityType sorts a rule into a category from its EventType and its
 * dates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Diary.Models.Response
{
    public class DiaryRule
    {
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("days")]
        public IEnumerable<int> Days { get; set; }

        [JsonProperty("dateFrom")]
        public DateTime DateFrom { get; set; }

        [JsonProperty("dateTo")]
        public DateTime? DateTo { get; set; }

        [JsonProperty("slots")]
        public IEnumerable<string> Slots { get; set; }

        [JsonProperty("propertyId")]
        public int? PropertyId { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("eventType")]
        public EventType EventType { get; set; }

        [JsonProperty("ruleTitle")]
        public string RuleTitle { get; set; }

        /// <summary>
        /// Only the calendar dates are compared, not the times.
        /// </summary>
        public AvailabilityTypes GetAvailabilityType()
        {
            // DateTime compared with a null DateTime? is always unequal. So a Viewing rule with no
            // DateTo is treated as RepeatedDay, and so is one running from 3 Jan to 10 Jan.
            if (EventType == EventType.Viewing && DateFrom.Date != (DateTo?.Date))
            {
                return AvailabilityTypes.RepeatedDay;
            }

            // A Viewing rule whose DateFrom and DateTo fall on the same day, such as 5 Jan to 5
            // Jan, is OneOff.
            if (EventType == EventType.Viewing && DateFrom.Date == (DateTo?.Date))
            {
                return AvailabilityTypes.OneOff;
            }

            if (EventType == EventType.OpenDay)
            {
                return AvailabilityTypes.OpenDay;
            }

            // Any event type other than Viewing or OpenDay falls through to here.
            return AvailabilityTypes.None;
        }
    }
}
