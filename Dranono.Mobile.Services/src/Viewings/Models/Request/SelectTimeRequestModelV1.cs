/*
 * Request for choosing a viewing time: the listing and other party ids, a UTC window held as
 * strings, the property time zone and the slot length in minutes.
 */
namespace Dranono.Mobile.Services.Viewings.Models.Request
{
    public class SelectTimeRequestModelV1
    {
        public string ListingId { get; set; }
        public string OtherPartyPublicUserId { get; set; }
        public string StartUtc { get; set; }
        public string EndUtc { get; set; }
        public string PropertyTimeZone { get; set; }
        public int SlotLengthInMinutes { get; set; }
    }
}
