using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Extensions;
using Dranono.Mobile.Services.Viewings.Enums;

namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    /// <summary>
    /// Client-side viewing record. Every calculated value below is worked out from the stored
    /// fields each time it is read.
    /// </summary>
    public class Viewing
    {
        /// <summary>
        ///     Viewing Id, may be null if the viewing is not split into individual viewings
        /// </summary>
        public int? ViewingId { get; set; }

        /// <summary>
        ///     Property ID
        /// </summary>
        public int PropertyId { get; set; }

        /// <summary>
        ///     Listing ID present if the the property is on the Active list
        /// </summary>
        public string ListingId { get; set; }

        /// <summary>
        ///     Property Address
        /// </summary>
        public string PropertyAddress { get; set; }

        /// <summary>
        ///     User Id to
        /// </summary>
        public int UserIdTo { get; set; }

        /// <summary>
        ///     User Id by
        /// </summary>
        public int UserIdBy { get; set; }

        /// <summary>
        ///     Viewer Id
        /// </summary>
        public int ViewerId { get; set; }

        /// <summary>
        ///     Viewer Name
        /// </summary>
        public string ViewerName { get; set; }

        /// <summary>
        ///     True if the viewing was attended by both parties
        /// </summary>
        public bool WasAttended { get; set; }

        /// <summary>
        ///     Viewing date
        /// </summary>
        public DateTime ViewingDate { get; set; }

        /// <summary>
        ///     True if the viewing requires action from the user
        /// </summary>
        public bool IsAwaitingAction { get; set; }

        /// <summary>
        ///     True if the viewing's action is done by the owner
        /// </summary>
        public bool IsAwaitingOwnerAction { get; set; }

        /// <summary>
        ///     Viewing status
        /// </summary>
        public ViewingStatus Status { get; set; }

        /// <summary>
        ///     Feedback Id
        /// </summary>
        public int? FeedbackId { get; set; }

        /// <summary>
        ///     Property IANA time zone
        /// </summary>
        public IanaTimeZone PropertyTimeZone { get; set; }

        /// <summary>
        ///     Property closing date
        /// </summary>
        public DateTime? ClosingDate { get; set; }

        /// <summary>
        ///     True if the property is sold via auction
        /// </summary>
        public bool IsAuction { get; set; }

        /// <summary>
        ///     True if the viewing is accompanied
        /// </summary>
        public bool IsAccompaniedViewing { get; set; }

        /// <summary>
        ///     True if the property is owned by the user
        /// </summary>
        public bool IsOwnProperty { get; set; }

        /// <summary>
        ///     True if the property is to let
        /// </summary>
        public bool ToLet { get; set; }

        /// <summary>
        ///     True if the property has started sales, also needed for online offers
        /// </summary>
        public bool CanMakeOffer { get; set; }
        
        /// <summary>
        ///     The property thumbnail url
        /// </summary>
        public string PropertyThumbnailUrl { get; set; }

        /// <summary>
        ///     Gets a value defining if this is an online viewing
        /// </summary>
        public bool IsOnline { get; set; }

        #region Calculated values

        /// <summary>
        ///     Viewing summary built from the status, the viewer name and the viewing role
        /// </summary>
        public string ViewingSummary => ViewingStatusExtensions.ViewingSummary(Status, IsAccompaniedViewing, IsOwnProperty, ViewerName, ViewingAs);

        /// <summary>
        ///     Gets the formatted property address in title case format
        /// </summary>
        public string FormattedPropertyAddress => PropertyAddress.ToTitleCase();

        /// <summary>
        ///     Viewing date with timezone
        /// </summary>
        public DateTimeExtended ViewingDateExtended => ViewingDate.GetDateTimeExtended(PropertyTimeZone);

        /// <summary>
        ///     Gets the formatted viewing date 
        /// </summary>
        public string FormattedViewingDate => ViewingDateExtended?.ToString(DateTimeFormat.LongDateShortName, DateFormatStyle.Simple);

        /// <summary>
        ///     Gets the formatted viewing time 
        /// </summary>
        public string FormattedViewingTime => ViewingDateExtended?.ToString(DateTimeFormat.Time24_NoAMPM, DateFormatStyle.Simple);

        /// <summary>
        ///     True if the viewing has feedback
        /// </summary>
        public bool HasFeedback => FeedbackId != null;

        /// <summary>
        ///     True if feedback can be viewed
        /// </summary>
        public bool CanViewFeedback => HasFeedback;

        /// <summary>
        ///     True if the viewing can be accompanied
        /// </summary>
        public bool CanHaveAccompaniedOptions => IsOwnProperty && !IsAccompaniedViewing || !IsOwnProperty;

        /// <summary>
        ///     True if the viewing can be accepted
        /// </summary>
        public bool CanAccept => Status == ViewingStatus.AwaitingConfirmationFromOwner;

        /// <summary>
        ///     True if the viewing can be rescheduled
        /// </summary>
        public bool CanReschedule => (Status == ViewingStatus.Confirmed || Status == ViewingStatus.AwaitingConfirmationFromOwner || Status == ViewingStatus.AwaitingConfirmationFromViewer) && CanHaveAccompaniedOptions;

        /// <summary>
        ///     True if the viewing can be cancelled
        /// </summary>
        public bool CanCancel => Status != ViewingStatus.AwaitingConfirmationOfAttendance && Status != ViewingStatus.Attended &&
                                 Status != ViewingStatus.NotAttended && CanHaveAccompaniedOptions;

        /// <summary>
        ///     True if the viewing can be confirmed for attendance
        /// </summary>
        public bool CanConfirmAttendance => Status == ViewingStatus.AwaitingConfirmationOfAttendance;

        /// <summary>
        ///     True if the viewing is in the past
        /// </summary>
        public bool IsInPast => Status == ViewingStatus.Attended || Status == ViewingStatus.NotAttended;

        /// <summary>
        ///     Gets the text for the other party in the viewing
        /// </summary>
        public string OtherPartyText
        {
            // Your own property always shows "Viewer". Otherwise the label depends on whether the
            // property is to let and whether the viewing is accompanied.
            get
            {
                if (IsOwnProperty)
                {
                    return "Viewer";
                }

                if (ToLet)
                {
                    return IsAccompaniedViewing ? "LLE" : "Landlord";
                }

                return IsAccompaniedViewing ? "LPE" : "Owner";
            }
        }

        // (T)enant - T
        // (L)et - L
        // (S)ale - S
        // (B)uyer - B
        public string ViewingAs
        {
            // One letter for the user's role, for example a let property that is not your own
            // gives "T". IsViewingAsBuyer and IsViewingAsTenant compare against these letters, so
            // changing them changes both flags.
            get
            {
                if (ToLet)
                {
                    return IsOwnProperty ? "L" : "T";
                }
                return IsOwnProperty ? "S" : "B";
            }
        }

        public bool IsViewingAsBuyer => ViewingAs == "B";

        public bool IsViewingAsTenant => ViewingAs == "T";

        #endregion
    }
}
