/*
 * Domain view of one feedback entry for a viewing. It holds the ratings, comments, status and
 * property details, plus properties computed from them. The computed members are worked out on
 * each read, so they follow later changes to Status, Comments, ToLet or UserId. IsOwnProperty also
 * reads the logged-in user at that moment.
 */
using System;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Feedback.Enums;

namespace Dranono.Mobile.Services.Feedback.Models.Domain
{
    public class FeedbackRecord
    {
        public int? FeedbackId { get; set; }
        public int FeedbackFromId { get; set; }
        public string FeedbackFrom { get; set; }
        public string CancellationComments { get; set; }
        public string Comments { get; set; }
        public DateTime ViewingDate { get; set; }
        public string ViewingWith { get; set; }
        public int? Presentation { get; set; }
        public int? Suitability { get; set; }
        public int? Price { get; set; }
        public FeedbackStatus Status { get; set; }
        public IanaTimeZone PropertyTimeZone { get; set; }
        /// <summary>
        /// Converted through PropertyTimeZone on every read.
        /// </summary>
        public DateTimeExtended ViewingDateExtended => ViewingDate.GetDateTimeExtended(PropertyTimeZone);
        public bool DeclinedToLeaveFeedback { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// True only while Status is New.
        /// </summary>
        public bool IsUnread => Status == FeedbackStatus.New;
        public bool IsAwaitingFeedback { get; set; }
        /// <summary>
        /// With Comments "Great" the result is "\"Great\" - " followed by FeedbackFrom. A null or
        /// empty Comments gives the "did not leave any comments" sentence instead.
        /// </summary>
        public string FormattedComments => !string.IsNullOrEmpty(Comments)
            ? $"\"{Comments}\" - {FeedbackFrom}"
            : $"{FeedbackFrom} did not leave any comments.";

        #region Refactoring purpose only code
        public int UserId { get; set; }
        public int BookingId { get; set; }
        public int PropertyId { get; set; }
        public string ListingId { get; set; }
        public int? OfferId { get; set; }
        public bool ToLet { get; set; }
        public bool BuyerAttended { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Compares the record's UserId with the logged-in user's Id.
        /// </summary>
        public bool IsOwnProperty => UserId.Equals(AuthenticationHelper.LoggedInUser.Id);
        public bool IsViewingAsBuyer => ViewingAs.Equals("B");
        public bool IsViewingAsTenant => ViewingAs.Equals("T");
        public bool IsAccompaniedViewing { get; set; }
        public int UserToId { get; set; }
        public string UserTo { get; set; }
        /// <summary>
        /// Four codes from two flags: a to-let property gives "L" if it is your own and "T" if not,
        /// and a for-sale property gives "S" if it is your own and "B" if not. IsViewingAsBuyer and
        /// IsViewingAsTenant test these codes.
        /// </summary>
        public string ViewingAs => ToLet ?
            IsOwnProperty ? "L" : "T"
            : IsOwnProperty ? "S" : "B";
        #endregion
    }
}
