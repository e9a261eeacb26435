/*
 * Holds the state of one offer negotiation and turns it into yes/no flags that decide which
 * actions and texts to show. Most flags depend on NegotiationHistoryLatestOfferActionStatus and
 * ExpertNegotiating. Only OfferResponse and ShowWithdrawAcceptanceButton read the separate
 * OfferStatus. Several flags are built from others, such as IsAwaitingResponse feeding CanDecline
 * and CanRespond. Expert and Property are dereferenced without null checks, so they must be set
 * before those flags are read. CanAcceptOffer also compares against the logged-in user and UtcNow,
 * so its result can change between reads.
 */
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Offers.Models.Response;
using Dranono.Mobile.Services.Property.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class BaseNegotiationModel
    {
        public ExpertModel Expert { get; set; }

        public ExpertModel NegotiationExpert { get; set; }

        public OffererModel PrimaryOfferer { get; set; }

        public NegotiationPropertyModel Property { get; set; }

        public OfferStatus OfferStatus { get; set; }

        /// <summary>
        /// Status of the newest action in the negotiation history. Most Can/Is flags below test
        /// this value rather than OfferStatus.
        /// </summary>
        public OfferStatus NegotiationHistoryLatestOfferActionStatus { get; set; }

        public int LatestOfferId { get; set; }

        public DateTime LatestOfferDate { get; set; }

        public int LastOfferHistoryId { get; set; }

        public bool ExpertNegotiating { get; set; }

        public bool CanOffereeNegotiate { get; set; }

        public bool AlreadyAcceptedAnotherOffer { get; set; }

        public bool IsInAuctionLockdownPeriod { get; set; }

        public bool CanWithdrawOffer { get; set; }

        public ICollection<OffererModel> AdditionalOfferers { get; set; }

        public ICollection<NegotiationHistoryOfferModel> OfferHistory { get; set; }

        public NegotiationHistoryOfferModel NegotiationHistoryOffererOffer { get; set; }

        public NegotiationHistoryOfferModel NegotiationHistoryOffereeOffer { get; set; }

        public LawyerDetails DefaultLawyer { get; set; }

        public bool HasOffererComment => !string.IsNullOrEmpty(NegotiationHistoryOffererOffer?.Comment);

        public bool HasOffereeComment => !string.IsNullOrEmpty(NegotiationHistoryOffereeOffer?.Comment);

        /// <summary>
        /// An Id of -1 means no expert is assigned. A null Expert throws here instead of giving
        /// false.
        /// </summary>
        public bool HasExpert => Expert.Id != -1;

        public string OfferResponse => OfferStatusConverter.OfferResponse(OfferStatus);

        public bool NegotiatingPersonally => !ExpertNegotiating;

        public bool IsAccepted => NegotiationHistoryLatestOfferActionStatus == OfferStatus.Accepted;

        public bool IsAcceptable => NegotiationHistoryLatestOfferActionStatus == OfferStatus.Acceptable;

        public bool IsAcceptableOrAccepted => IsAccepted || IsAcceptable;

        public bool IsCounterOfferWithdrawn => NegotiationHistoryLatestOfferActionStatus == OfferStatus.WithdrawCounterOffer;

        public bool IsDeclined => NegotiationHistoryLatestOfferActionStatus == OfferStatus.Declined;

        /// <summary>
        /// Only a counter offer made by the user while negotiating personally can be withdrawn.
        /// </summary>
        public bool CanWithdrawCounterOffer => !ExpertNegotiating && NegotiationHistoryLatestOfferActionStatus == OfferStatus.CounterOfferMade;

        /// <summary>
        /// True once the workflow has reached contract exchange, with or without cooling-off, or
        /// completion.
        /// </summary>
        public bool PropertyInFinalStages =>
            Property.LastActionCompleted == WorkflowStepType.ContractsExchangedCoolingOffPeriod ||
            Property.LastActionCompleted == WorkflowStepType.ContractsExchanged ||
            Property.LastActionCompleted == WorkflowStepType.Completion;

        /// <summary>
        /// WithdrawAcceptance counts as awaiting a response because the offer is open again after
        /// an acceptance is withdrawn.
        /// </summary>
        public bool IsAwaitingResponse => !ExpertNegotiating && (
                NegotiationHistoryLatestOfferActionStatus == OfferStatus.OfferMade ||
                NegotiationHistoryLatestOfferActionStatus == OfferStatus.OfferUpdated ||
                NegotiationHistoryLatestOfferActionStatus == OfferStatus.WithdrawAcceptance);

        public bool CanAcceptOffer
        {
            get
            {
                if (ExpertNegotiating) return false;

                // The first element is taken as the latest offer, so the collection must be
                // ordered newest first. A null or empty history gives false.
                var latestOffer = OfferHistory?.FirstOrDefault();
                if (latestOffer == null) return false;

                // A PrimaryOfferer left null throws here once a latest offer exists.
                var isLatestByPrimaryOfferer = PrimaryOfferer.Id == latestOffer.DranoNoUserId;

                var isBelongingAcceptedOffer = false;
                // If the logged-in user made the latest offer but is not the primary offerer, they
                // may accept only when the latest action is a decline or a withdrawal of
                // acceptance or counter offer.
                if (!isLatestByPrimaryOfferer && AuthenticationHelper.LoggedInUser.Id == latestOffer.DranoNoUserId)
                    isBelongingAcceptedOffer = NegotiationHistoryLatestOfferActionStatus == OfferStatus.Declined ||
                                               NegotiationHistoryLatestOfferActionStatus ==
                                               OfferStatus.WithdrawAcceptance ||
                                               NegotiationHistoryLatestOfferActionStatus ==
                                               OfferStatus.WithdrawCounterOffer;

                // With no other notes of interest, accepting is open when there is no closing date
                // or it has already passed.
                var hasNoNotesOfInterest = Property.OtherNotesOfInterestCount == 0 &&
                                           (!Property.HasClosingDate || Property.ClosingDate < DateTime.UtcNow);
                // With other notes of interest, accepting waits until the closing date has passed.
                var hasBidDeadlineExpired = Property.OtherNotesOfInterestCount > 0 && Property.HasClosingDate &&
                                            Property.ClosingDate < DateTime.UtcNow;

                // Example: the primary offerer has the latest offer, with 2 other notes and a
                // closing date tomorrow. Both time checks are false, so the result is false. Once
                // the closing date passes, hasBidDeadlineExpired becomes true and so does the
                // result.
                return (isLatestByPrimaryOfferer || isBelongingAcceptedOffer) &&
                       (hasNoNotesOfInterest || hasBidDeadlineExpired);
            }
        }

        public bool CanDecline => IsAwaitingResponse;

        public bool CanShowResponse => !ExpertNegotiating && NegotiationHistoryLatestOfferActionStatus == OfferStatus.Accepted;

        public bool CanShowCounterOffer => !ExpertNegotiating && NegotiationHistoryLatestOfferActionStatus == OfferStatus.CounterOfferMade;

        /// <summary>
        /// Unlike most flags here this does not test ExpertNegotiating. It needs an assigned expert
        /// and a negotiation that is not accepted, acceptable or withdrawn.
        /// </summary>
        public bool CanNegotiate =>
            HasExpert &&
            NegotiationHistoryLatestOfferActionStatus != OfferStatus.Acceptable &&
            NegotiationHistoryLatestOfferActionStatus != OfferStatus.Accepted &&
            NegotiationHistoryLatestOfferActionStatus != OfferStatus.WithdrawOffer;

        /// <summary>
        /// IsAwaitingResponse already limits the status to OfferMade, OfferUpdated or
        /// WithdrawAcceptance. With the WithdrawAcceptance exclusion, CanRespond is true only for
        /// OfferMade or OfferUpdated while negotiating personally.
        /// </summary>
        public bool CanRespond =>
            NegotiatingPersonally &&
            !AlreadyAcceptedAnotherOffer &&
            IsAwaitingResponse &&
            NegotiationHistoryLatestOfferActionStatus != OfferStatus.Declined &&
            NegotiationHistoryLatestOfferActionStatus != OfferStatus.WithdrawAcceptance;

        /// <summary>
        /// Evaluates the same as CanRespond, which already requires AlreadyAcceptedAnotherOffer to
        /// be false.
        /// </summary>
        public bool CanRespondWithAccept => CanRespond && !AlreadyAcceptedAnotherOffer;

        public bool CanRespondWithDecline => CanRespond;

        /// <summary>
        /// During an auction lockdown period, declining and renegotiating is hidden while a plain
        /// decline stays available.
        /// </summary>
        public bool CanRespondWithDeclineReNegotiate => CanRespond && !IsInAuctionLockdownPeriod;

        public bool CanRenegotiateOffer =>
            NegotiatingPersonally && !AlreadyAcceptedAnotherOffer &&
            NegotiationHistoryLatestOfferActionStatus == OfferStatus.Declined;

        public bool CanRenegotiateWithdrawnOffer =>
            NegotiatingPersonally && !AlreadyAcceptedAnotherOffer && (
                NegotiationHistoryLatestOfferActionStatus == OfferStatus.WithdrawCounterOffer ||
                NegotiationHistoryLatestOfferActionStatus == OfferStatus.WithdrawAcceptance);

        /// <summary>
        /// Needs an accepted or acceptable state, personal negotiation and the server-supplied
        /// CanWithdrawOffer. It is blocked only when the last completed step is ContractsExchanged.
        /// </summary>
        private bool CanWithdrawAcceptanceGbLocale =>
            IsAcceptableOrAccepted &&
            !ExpertNegotiating &&
            Property.LastActionCompleted != WorkflowStepType.ContractsExchanged &&
            CanWithdrawOffer;

        public bool CanWithdrawAcceptance => CanWithdrawAcceptanceGbLocale;

        public Color OfferStatusColour => OfferStatusConverter.OfferStatusColour(NegotiationHistoryLatestOfferActionStatus, false);

        public string OfferNegotiationStatus => OfferStatusConverter.SellerOfferNegotiationStatus(NegotiationHistoryLatestOfferActionStatus);

        public string OfferNegotiationStatusHeadline =>
            OfferStatusConverter.SellerOfferNegotiationStatusHeadline(NegotiationHistoryLatestOfferActionStatus);

        /// <summary>
        /// Converts LatestOfferDate using the property's time zone, so Property must be set.
        /// </summary>
        public DateTimeExtended LatestOfferDateExtended => LatestOfferDate.GetDateTimeExtended(Property.PropertyTimeZone);

        /// <summary>
        /// An accepted offer older than the 24-hour window sends the user to contact post-sale
        /// instead of withdrawing.
        /// </summary>
        public bool ShowContactPostSaleToWithdraw => IsAccepted && !WithinWithdrawOfferPeriod;

        /// <summary>
        /// LatestOfferDate is compared with UtcNow. An offer dated 10:00 UTC stays inside the
        /// window until 10:00 UTC the next day, inclusive.
        /// </summary>
        public bool WithinWithdrawOfferPeriod => LatestOfferDate.AddHours(24) >= DateTime.UtcNow;

        /// <summary>
        /// Tests OfferStatus, not the latest history action status.
        /// </summary>
        public bool ShowWithdrawAcceptanceButton => OfferStatus != OfferStatus.WithdrawAcceptance;

        public int SellerId { get; set; }

        public string SellerName { get; set; }

        public int? BuyerAgentId { get; set; }

        public ExpertViewModel BuyingAgent { get; set; }
    }
}
