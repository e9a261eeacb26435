/*
 * Deserialises the available calendar dates and the property's time zone from the JSON fields
 * "dates" and "propertyTimeZone" through Newtonsoft attributes.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Response
{
    using System.Collections.Generic;
    using Common.Enums;
    using Newtonsoft.Json;
    using Viewings.Models.Domain;

    public class ValuationCalendarDatesResponseModel
    {
        [JsonProperty("dates")]
        public IList<CalendarDate> Dates { get; set; }

        [JsonProperty("propertyTimeZone")]
        public IanaTimeZone PropertyTimeZone { get; set; }
    }
}
