/*
 * Models one feedback entry returned by the API, with the booking, the user, the property, the
 * ratings and the read or declined flags. Status works out a FeedbackStatus from these values, the
 * current UTC time and whether the logged-in user owns the property.
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Services.Feedback.Models.Response
{
    public class FeedbackResponseModel
    {
        [JsonProperty("id")]
        public int? Id { get; set; }
        [JsonProperty("viewingDate")]
        public DateTime ViewingDate { get; set; }
        [JsonProperty("bookingId")]
        public int BookingId { get; set; }
        [JsonProperty("user")]
        public UserModel User { get; set; }
        [JsonProperty("property")]
        public SimplePropertyModel Property { get; set; }
        [JsonProperty("presentationRating")]
        public int? PresentationRating { get; set; }
        [JsonProperty("suitabilityRating")]
        public int? SuitabilityRating { get; set; }
        [JsonProperty("priceRating")]
        public int? PriceRating { get; set; }
        [JsonProperty("comments")]
        public string Comments { get; set; }
        [JsonProperty("isRead")]
        public bool IsRead { get; set; }
        [JsonProperty("declinedToLeaveFeedback")]
        public bool DeclinedToLeaveFeedback { get; set; }
        [JsonProperty("isAccompaniedViewing")]
        public bool IsAccompaniedViewing { get; set; }

        /// <summary>
        /// If Property or Owner is null, the comparison is false and the property is treated as not
        /// owned.
        /// </summary>
        public bool IsOwnProperty => AuthenticationHelper.LoggedInUser.Id == Property?.Owner?.UserId;
        /// <summary>
        /// Recomputed on every read, so an entry can change from Awaiting to NotProvided as time
        /// passes. The checks are applied in the order written.
        /// </summary>
        public FeedbackStatus Status
        {
            get
            {
                var now = DateTime.UtcNow;
                // The DateTime comparisons ignore Kind, so ViewingDate is treated as if it were
                // UTC.
                var fourteenDaysAgo = now.AddDays(-1 * 14);

                // With no Id, a viewing 10 days ago is Awaiting, while one exactly 14 or more days
                // ago is NotProvided.
                if (!Id.HasValue && ViewingDate > fourteenDaysAgo)
                {
                    return FeedbackStatus.Awaiting;
                }
                
                if (!Id.HasValue && ViewingDate <= fourteenDaysAgo)
                {
                    return FeedbackStatus.NotProvided;
                }
                
                if (Id.HasValue && DeclinedToLeaveFeedback)
                {
                    return FeedbackStatus.NotProvided;
                }
                
                // Non-owners always see submitted feedback as Provided, but owners see it as
                // Provided only once IsRead is set.
                if (Id.HasValue && !DeclinedToLeaveFeedback && 
                    (
                        (IsRead && IsOwnProperty) || 
                        !IsOwnProperty)
                    )
                {
                    return FeedbackStatus.Provided;
                }

                // Reached only when there is an Id, feedback was not declined, the user owns the
                // property and IsRead is false.
                return FeedbackStatus.New;
            }
        }
    }
}
