/*
 * Deserialization target for a page of viewings: per-viewing summaries under data and paging
 * metadata under metaData. ViewingsDemoService builds one in memory, with MetaData null and Data
 * filled by category.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.Response;

namespace Dranono.Mobile.Services.Viewings.Models.Response
{
    public class ViewingsResponseModel
    {
        /// <summary>
        /// An IList, so ViewingsDemoService can add a single item to it or swap in a concatenated
        /// list.
        /// </summary>
        [JsonProperty("data")]
        public IList<ViewingResponseModel> Data { get; set; }
        
        /// <summary>
        /// Null in every demo response, so code reading paging data has to allow for it.
        /// </summary>
        [JsonProperty("metaData")]
        public MetaDataResponseModel MetaData { get;set; }

        /// <summary>
        /// Summary of one viewing. Plain bools and ints read as false or zero when their keys are
        /// absent.
        /// </summary>
        public class ViewingResponseModel
        {
            [JsonProperty("propertyId")]
            public int PropertyId { get; set; }

            [JsonProperty("listingId")]
            public string ListingId { get; set; }

            [JsonProperty("bookingId")]
            public int BookingId { get; set; }

            [JsonProperty("address")]
            public string Address { get;set; }
            
            /// <summary>
            /// Kept as the string the server sends; nothing here parses it as a number.
            /// </summary>
            [JsonProperty("marketPrice")]
            public string MarketPrice { get;set; }

            [JsonProperty("canMakeOffer")]
            public bool CanMakeOffer { get; set; }

            [JsonProperty("bedrooms")]
            public int Bedrooms { get; set; }
            
            /// <summary>
            /// PropertyType and PropertyStyle are raw ints, not enums, so any value binds without
            /// enum checking.
            /// </summary>
            [JsonProperty("propertyType")]
            public int PropertyType { get; set; }
            
            [JsonProperty("propertyStyle")]
            public int PropertyStyle { get; set; }
            
            [JsonProperty("title")]
            public string Title { get; set; }

            /// <summary>
            /// Non-nullable, so a missing eventDate becomes DateTime.MinValue.
            /// </summary>
            [JsonProperty("eventDate")]
            public System.DateTime EventDate { get; set; }

            [JsonProperty("isOwnProperty")]
            public bool IsOwnProperty { get; set; }

            [JsonProperty("userIdTo")]
            public int UserIdTo { get; set; }

            [JsonProperty("userIdBy")]
            public int UserIdBy { get; set; }

            [JsonProperty("viewingWithId")]
            public int ViewingWithId { get; set; }

            [JsonProperty("viewingWith")]
            public string ViewingWith { get; set; }

            [JsonProperty("viewingAs")]
            public string ViewingAs { get; set; }

            [JsonProperty("detailLoaded")]
            public bool DetailLoaded { get; set; }
            
            [JsonProperty("type")]
            public string Type { get; set; }
            
            [JsonProperty("state")]
            public string State { get; set; }
            
            [JsonProperty("awaitingConfirmationTo")]
            public bool AwaitingConfirmationTo { get; set; }
            
            /// <summary>
            /// A plain bool here, unlike the nullable BuyerAttended on ViewingDetailResponseModel,
            /// so unknown attendance reads as false.
            /// </summary>
            [JsonProperty("buyerAttended")]
            public bool BuyerAttended { get; set; }

            [JsonProperty("toLet")]
            public bool ToLet { get; set; }

            [JsonProperty("rentalFrequency")]
            public string RentalFrequency { get; set; }

            [JsonProperty("isAccompaniedViewing")]
            public bool IsAccompaniedViewing { get; set; }
            
            /// <summary>
            /// Null when the JSON omits feedbackId or sends null.
            /// </summary>
            [JsonProperty("feedbackId")]
            public int? FeedbackId { get; set; }
            
            [JsonProperty("closingDate")]
            public System.DateTime? ClosingDate { get; set; }

            [JsonProperty("propertyTimeZone")]
            public IanaTimeZone PropertyTimeZone { get; set; }

            [JsonProperty("isAuction")]
            public bool IsAuction { get; set; }
            
            [JsonProperty("viewingOnBehalfOf")]
            public string ViewingOnBehalfOf { get; set; }

            /// <summary>
            /// Server-supplied flag. ViewingsDemoService.RescheduleViewing does not consult it.
            /// </summary>
            [JsonProperty("canReschedule")]
            public bool CanReschedule { get; set; }

            /// <summary>
            /// The same nullable Guid type that RescheduleViewingRequestModel carries as
            /// AppointmentReference.
            /// </summary>
            [JsonProperty("appointmentReference")]
            public System.Guid? AppointmentReference { get; set; }
        }
    }
}
