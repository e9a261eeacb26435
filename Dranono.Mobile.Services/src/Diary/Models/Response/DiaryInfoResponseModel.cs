/*
 * Top-level diary payload with lists of properties, events and availability rules. IsAvLpe is
 * typed as object, so any JSON value is accepted without conversion to a fixed type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Diary.Models.Response
{
    public class DiaryInfoResponseModel
    {
        [JsonProperty("properties")]
        public List<DiaryProperty> Properties { get; set; }

        [JsonProperty("events")]
        public List<DiaryEvent> Events { get; set; }

        [JsonProperty("rules")]
        public List<DiaryRule> Rules { get; set; }

        [JsonProperty("isAvLpe")]
        public object IsAvLpe { get; set; }

    }
}
