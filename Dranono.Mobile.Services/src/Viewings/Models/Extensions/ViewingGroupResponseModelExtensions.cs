/*
 * Turns a viewings response into a flat list of Viewing domain objects for one category, paired
 * with the response's metadata. MapToViewingListByCategory picks the mapping by category. Awaiting
 * runs one owner-side filter and then four viewer-side filters, while Arranged and Historical map
 * every record with a fixed or attendance-derived status. Every mapper copies the same core fields
 * from each record and materialises its result with ToList. Because of that, filters that read the
 * logged-in user do so at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Viewings.Enums;
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Dranono.Mobile.Services.Viewings.Models.Response;

namespace Dranono.Mobile.Services.Viewings.Models.Extensions
{
    /// <summary>
    /// Only private mappers and one public entry point; each mapper enumerates model.Data, so it
    /// must be non-null before any call.
    /// </summary>
    public static class ViewingGroupResponseModelExtensions
    {
        #region Unconfirmed

        /// <summary>
        /// Every record here is marked as awaiting the owner's action; only viewings in the "After"
        /// state or awaiting the logged-in user's confirmation are taken, never "PendingOtherUser".
        /// </summary>
        private static ICollection<Viewing> MapUnconfirmedViewingsByYou(ViewingsResponseModel model)
        {
            // The && chain short-circuits, so LoggedInUser.Id is read only for records that are
            // neither PendingOtherUser nor After but are awaiting confirmation. For example, a
            // record with State "After" passes without that read. ToList runs the filter at once,
            // so the logged-in user must be set when this is called.
            return model.Data
                        .Where(v => v.State != "PendingOtherUser" && (v.State == "After" || (v.AwaitingConfirmationTo && v.UserIdTo == AuthenticationHelper.LoggedInUser.Id)))
                        .Select(v => new Viewing
                        {
                            ViewingId = v.BookingId,
                            PropertyId = v.PropertyId,
                            ListingId = v.ListingId,
                            PropertyAddress = v.Address,
                            IsOwnProperty = v.IsOwnProperty,
                            ToLet = v.ToLet,
                            IsAwaitingAction = true,
                            IsAwaitingOwnerAction = true,
                            UserIdBy = v.UserIdBy,
                            UserIdTo = v.UserIdTo,
                            ViewerId = v.ViewingWithId,
                            ViewerName = v.ViewingWith,
                            ViewingDate = v.EventDate,
                            Status = GetUnconfirmedViewingByYouStatus(v),
                            ClosingDate = v.ClosingDate,
                            PropertyTimeZone = v.PropertyTimeZone,
                            IsAuction = v.IsAuction,
                            IsAccompaniedViewing = v.IsAccompaniedViewing
                        })
                        .ToList();
        }

        /// <summary>
        /// Chooses the status for a record already accepted by MapUnconfirmedViewingsByYou.
        /// </summary>
        private static ViewingStatus GetUnconfirmedViewingByYouStatus(
            ViewingsResponseModel.ViewingResponseModel v)
        {
            // Only the exact string "After" gives AwaitingConfirmationOfAttendance. Any other
            // accepted record, i.e. one awaiting the user's own confirmation, becomes
            // AwaitingConfirmationFromOwner, which makes Viewing.CanAccept true.
            return v.State == "After" ? ViewingStatus.AwaitingConfirmationOfAttendance : ViewingStatus.AwaitingConfirmationFromOwner;
        }

        /// <summary>
        /// Selects viewer-side records needing action for one combination of the accompanied and
        /// own-property flags. Its first two tests are the exact negation of the
        /// After-or-awaiting-me test in the owner-side filter.
        /// </summary>
        private static ICollection<Viewing> MapUnconfirmedViewingsByViewer(ViewingsResponseModel model, bool isAccompaniedViewing, bool isOwnProperty)
        {
            // A PendingOtherUser record that is not awaiting this user is taken here. One that is
            // awaiting this user, with UserIdTo equal to theirs, matches neither this filter nor
            // the owner-side one, so it is left out of Awaiting entirely.
            return model.Data
                .Where(v => v.State != "After" && (!v.AwaitingConfirmationTo || v.UserIdTo != AuthenticationHelper.LoggedInUser.Id) && v.IsAccompaniedViewing == isAccompaniedViewing && v.IsOwnProperty == isOwnProperty)
                .Select(v => new Viewing
                {
                    ViewingId = v.BookingId,
                    PropertyId = v.PropertyId,
                    ListingId = v.ListingId,
                    PropertyAddress = v.Address,
                    IsOwnProperty = v.IsOwnProperty,
                    ToLet = v.ToLet,
                    IsAwaitingAction = true,
                    IsAwaitingOwnerAction = false,
                    UserIdBy = v.UserIdBy,
                    UserIdTo = v.UserIdTo,
                    ViewerId = v.ViewingWithId,
                    ViewerName = v.ViewingWith,
                    ViewingDate = v.EventDate,
                    Status = ViewingStatus.AwaitingConfirmationFromViewer,
                    ClosingDate = v.ClosingDate,
                    PropertyTimeZone = v.PropertyTimeZone,
                    IsAuction = v.IsAuction,
                    IsAccompaniedViewing = v.IsAccompaniedViewing
                })
                .ToList();
        }

        #endregion

        #region Confirmed

        /// <summary>
        /// Maps every record as Confirmed with no filtering; IsAwaitingAction, FeedbackId and
        /// CanMakeOffer stay at their defaults of false, null and false.
        /// </summary>
        private static ICollection<Viewing> MapConfirmedViewings(ViewingsResponseModel model)
        {
            return model.Data.Select(v => new Viewing
            {
                ViewingId = v.BookingId,
                PropertyId = v.PropertyId,
                ListingId = v.ListingId,
                PropertyAddress = v.Address,
                IsOwnProperty = v.IsOwnProperty,
                ToLet = v.ToLet,
                UserIdBy = v.UserIdBy,
                UserIdTo = v.UserIdTo,
                ViewerId = v.ViewingWithId,
                ViewerName = v.ViewingWith,
                ViewingDate = v.EventDate,
                Status = ViewingStatus.Confirmed,
                ClosingDate = v.ClosingDate,
                PropertyTimeZone = v.PropertyTimeZone,
                IsAuction = v.IsAuction,
                IsAccompaniedViewing = v.IsAccompaniedViewing
            }).ToList();
        }

        #endregion

        #region History

        /// <summary>
        /// Status comes from BuyerAttended: true gives Attended and false gives NotAttended, and
        /// both make Viewing.IsInPast true and CanCancel false. Only this mapper copies FeedbackId
        /// and CanMakeOffer.
        /// </summary>
        private static ICollection<Viewing> MapHistoricalViewings(ViewingsResponseModel model)
        {
            return model.Data.Select(v => new Viewing
            {
                ViewingId = v.BookingId,
                PropertyId = v.PropertyId,
                ListingId = v.ListingId,
                PropertyAddress = v.Address,
                IsOwnProperty = v.IsOwnProperty,
                ToLet = v.ToLet,
                UserIdBy = v.UserIdBy,
                UserIdTo = v.UserIdTo,
                ViewerId = v.ViewingWithId,
                ViewerName = v.ViewingWith,
                ViewingDate = v.EventDate,
                FeedbackId = v.FeedbackId,
                Status = v.BuyerAttended ? ViewingStatus.Attended : ViewingStatus.NotAttended,
                ClosingDate = v.ClosingDate,
                PropertyTimeZone = v.PropertyTimeZone,
                IsAuction = v.IsAuction,
                IsAccompaniedViewing = v.IsAccompaniedViewing,
                CanMakeOffer = v.CanMakeOffer,
            }).ToList();
        }

        #endregion

        /// <summary>
        /// Returns the mapped list and the response's MetaData unchanged. A category outside the
        /// three handled cases falls through the switch and yields an empty list, with no
        /// exception.
        /// </summary>
        public static Tuple<ICollection<Viewing>, MetaDataResponseModel> MapToViewingListByCategory(this ViewingsResponseModel data, ViewingsCategory category)
        {
            var viewings = new List<Viewing>();
            switch (category)
            {
                // The four viewer calls below pass each pair of accompanied and own-property flags
                // once, so every viewer-side record lands in exactly one of them. The result order
                // is owner-side first, then the viewer groups in call order.
                case ViewingsCategory.Awaiting:
                    // needs action by user
                    // I'm the person being viewed: Unconfirmed by other party
                    var unconfirmedViewingsByYou = MapUnconfirmedViewingsByYou(data);
                    // A record matching this mapping is left out by the viewer mappings below,
                    // so it appears only once in the result.
                    viewings.AddRange(unconfirmedViewingsByYou);

                    // I'm the viewer: Unconfirmed by myself, own property, non accompanied
                    var unconfirmedViewingsByViewerNonAccompaniedOwnProperty =
                        MapUnconfirmedViewingsByViewer(data, false, true);
                    viewings.AddRange(unconfirmedViewingsByViewerNonAccompaniedOwnProperty);

                    // I'm the viewer: Unconfirmed by myself, other's property, non accompanied
                    var unconfirmedViewingsByViewerNonAccompaniedOtherPeopleProperty =
                        MapUnconfirmedViewingsByViewer(data, false, false);
                    viewings.AddRange(unconfirmedViewingsByViewerNonAccompaniedOtherPeopleProperty);

                    // I'm the viewer: Unconfirmed by myself, other's property, accompanied
                    var unconfirmedViewingsByViewerOtherPeoplePropertyAccompanied =
                        MapUnconfirmedViewingsByViewer(data, true, false);
                    viewings.AddRange(unconfirmedViewingsByViewerOtherPeoplePropertyAccompanied);

                    // I'm the viewer: Unconfirmed by myself, own property, accompanied
                    var unconfirmedViewingsByViewerOwnPropertyAccompanied =
                        MapUnconfirmedViewingsByViewer(data, true, true);
                    viewings.AddRange(unconfirmedViewingsByViewerOwnPropertyAccompanied);

                    break;
                // Needs no logged-in user, because MapConfirmedViewings does not filter.
                case ViewingsCategory.Arranged:
                    // awaiting the viewing, no action needed by user
                    var confirmedViewings = MapConfirmedViewings(data);
                    viewings.AddRange(confirmedViewings);
                    break;
                // Historical records carry feedback and offer flags that the other categories
                // leave unset.
                case ViewingsCategory.Historical:
                    var historicalViewings = MapHistoricalViewings(data);
                    viewings.AddRange(historicalViewings);
                    break;
            }

            // Item1 is a list built here, so callers can change it without touching data; Item2 is
            // the same MetaData object that data holds.
            return new Tuple<ICollection<Viewing>, MetaDataResponseModel>(viewings, data.MetaData);
        }
    }
}
