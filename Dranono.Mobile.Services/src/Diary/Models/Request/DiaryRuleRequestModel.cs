/*
 * Holds a diary rule that is sent to the service, serialized with Newtonsoft.Json under the
 * PascalCase names in each JsonProperty attribute.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Diary.Models.Request
{
    public class DiaryRuleRequestModel
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("PropertyId")]
        public int? PropertyId { get; set; }

        [JsonProperty("Days")]
        public int[] Days { get; set; }

        [JsonProperty("OneOffDates")]

        public IEnumerable<DateTime> OneOffDates { get; set; }

        [JsonProperty("FromDate")]
        public DateTime? FromDate { get; set; }

        [JsonProperty("ToDate")]
        public DateTime? ToDate { get; set; }

        [JsonProperty("EventType")]
        public EventType EventType { get; set; }

        /// <summary>
        /// This is a single string, whereas the response DiaryRule holds slots as a list of
        /// strings.
        /// </summary>
        [JsonProperty("Slots")]
        public string Slots { get; set; }

        /// <summary>
        /// Starts as an empty string, so it is sent as "" and not null unless a caller sets null
        /// explicitly.
        /// </summary>
        [JsonProperty("RuleTitle")]
        public string RuleTitle { get; set; } = string.Empty;
    }
}
