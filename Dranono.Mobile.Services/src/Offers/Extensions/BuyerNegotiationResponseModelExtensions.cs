/*
 * Converts a buyer-side negotiation response into the buyer negotiation domain model in one pass.
 * The history entries are mapped first. Four lookups over that list then pick the latest entry,
 * the latest non-expert action, the latest offer made or updated, and the latest reply from
 * someone other than the buyer. The first additional buyer becomes the primary offerer and the
 * rest become additional offerers. Experts, property, buyer details and lawyers are copied across,
 * and Expert and BuyerAdditionalDetails must be non-null. MapToBaseNegotiationModel simply routes
 * to the buyer mapping.
 */
namespace Dranono.Mobile.Services.Offers.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dranono.Mobile.Services.Common.Enums;
    using Dranono.Mobile.Services.Offers.Enums;
    using Dranono.Mobile.Services.Offers.Models.Domain;
    using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;
    using Dranono.Mobile.Services.Offers.Models.Response;
    using Dranono.Mobile.Services.SiteConfig;

    public static class BuyerNegotiationResponseModelExtensions
    {
        /// <summary>
        /// Returns the full buyer model typed as the base model, so callers that handle only the
        /// base type get the same mapping.
        /// </summary>
        public static BaseNegotiationModel MapToBaseNegotiationModel(
            this BuyerNegotiationResponseModel data,
            IanaTimeZone propertyTimeZone,
            ISiteConfig siteConfig)
        {
            return data.MapToBuyerNegotiationModel(propertyTimeZone, siteConfig);
        }

        public static BuyerNegotiationModel MapToBuyerNegotiationModel(
            this BuyerNegotiationResponseModel data,
            IanaTimeZone propertyTimeZone,
            ISiteConfig siteConfig)
        {
            // Each history entry keeps its Date's ticks but gets its kind set to UTC, so the
            // stored clock time is labelled UTC without any conversion. Every entry also receives
            // the parent's AlreadyAccepted flag, the Buyer role and the shared site config.
            var offerHistoryOffers = data.OfferHistories.Select(x => new NegotiationHistoryOfferModel
            {
                    Id = x.Id,
                    OfferId = x.OfferId,
                    Amount = x.Amount,
                    Date = new DateTime(x.Date.Ticks, DateTimeKind.Utc),
                    IsPbConnected = x.IsPbConnected,
                    ExpertNegotiating = x.ExpertNegotiating,
                    OfferStatus = x.Status,
                    Comment = x.Comment,
                    DranoNoUserId = x.DranoNoUserId,
                    AlreadyAcceptedAnotherOffer = data.AlreadyAccepted,
                    OfferNegotiationUserRole = UserRole.Buyer,
                    ActionedUserFullName = x.ActionedUserFullName,
                    SiteConfig = siteConfig
            }).ToList();

            // The first entry is taken as the latest, so the history is read as newest-first;
            // every FirstOrDefault below depends on that order.
            var latestOffer = offerHistoryOffers.FirstOrDefault();
            // Skips expert-status entries; for a newest-first history of ExpertNegotiating then
            // Declined, this picks the Declined entry.
            var negotiationHistoryLatestOfferAction = offerHistoryOffers.FirstOrDefault(x => x.OfferStatus != OfferStatus.ExpertNegotiating && x.OfferStatus != OfferStatus.ExpertNotNegotiating);
            var latestOffererOfferAction = offerHistoryOffers.FirstOrDefault(x => x.OfferStatus == OfferStatus.OfferMade || x.OfferStatus == OfferStatus.OfferUpdated);

            // Picks the newest entry not made by the buyer, leaving out expert-status, offer-made
            // and offer-updated entries. For a newest-first history of CounterOfferMade by the
            // seller followed by OfferMade by the buyer, this returns the CounterOfferMade entry,
            // while latestOffererOfferAction returns the OfferMade one. If no entry qualifies, it
            // stays null.
            var latestOffereeOfferAction = offerHistoryOffers.FirstOrDefault(x =>
                                                 x.DranoNoUserId != data.BuyerId && x.OfferStatus != OfferStatus.ExpertNegotiating && x.OfferStatus != OfferStatus.ExpertNotNegotiating && x.OfferStatus != OfferStatus.OfferMade && x.OfferStatus != OfferStatus.OfferUpdated);

            // An empty history makes latestOffer and negotiationHistoryLatestOfferAction
            // null, and reading from them throws here. At least one non-expert entry is required.
            var model = new BuyerNegotiationModel
            {
                    LatestOfferId = latestOffer.Id,
                    ExpertNegotiating = latestOffer.ExpertNegotiating,
                    CanOffereeNegotiate = data.CanOffereeNegotiate,
                    NegotiationHistoryLatestOfferActionStatus = negotiationHistoryLatestOfferAction.OfferStatus,
                    OfferStatus = data.OfferStatus,
                    OfferHistory = offerHistoryOffers,
                    NegotiationHistoryOffererOffer = latestOffererOfferAction,
                    NegotiationHistoryOffereeOffer = latestOffereeOfferAction,
                    AlreadyAcceptedAnotherOffer = data.AlreadyAccepted,
                    CanWithdrawOffer = data.CanWithdrawOffer,
                    LastOfferHistoryId = data.LastOfferHistoryId,
                    SellerId = data.SellerId,
                    SellerName = data.SellerName,
                    IsBuyerOwnLawyerEnabled = data.IsBuyerOwnLawyerEnabled,
                    SellerHasLawyer = data.SellerHasLawyer,
                    SellerPbConnected = data.SellerPbConnected
            };

            // The first additional buyer is used as the primary offerer below, so Skip(1) keeps
            // only the others. With three additional buyers this yields two offerers; with zero or
            // one it yields an empty list.
            var additionalOfferers = data.AdditionalBuyers.Skip(1).Select(x =>
                    new OffererModel
                    {
                            Id = x.Id,
                            Email = x.Email,
                            Name = x.FormattedFullName,
                            Forename = x.Forename,
                            Middlename = x.Middlename,
                            Surname = x.Surname,
                            Phone = x.Phone,
                            DateOfBirth = x.DateOfBirth
                    }).ToList();
            model.AdditionalOfferers = additionalOfferers;

            // Stays null when there are no additional buyers, which switches the primary offerer
            // to the fallback values below.
            OffererResponseModel primary = null;
            if (data.AdditionalBuyers.Any())
            {
                primary = data.AdditionalBuyers.First();
            }

            // Id always comes from BuyerId, even when a primary entry exists. Without a primary,
            // Name falls back to BuyerName, Email and Phone get placeholder text, and the name
            // parts and date of birth are null.
            model.PrimaryOfferer = new OffererModel
            {
                    Id = data.BuyerId,
                    Email = primary != null ? primary.Email : "Email not available",
                    Name = primary != null ? primary.FormattedFullName : data.BuyerName,
                    Forename = primary?.Forename,
                    Middlename = primary?.Middlename,
                    Surname = primary?.Surname,
                    Phone = primary != null ? primary.Phone : "Contact number not available",
                    DateOfBirth = primary?.DateOfBirth
            };

            // Expert is read without a null check, so the response must carry one.
            model.Expert = new ExpertModel
            {
                    Id = data.Expert.Id,
                    Fullname = data.Expert.Fullname
            };

            // Each field falls back to the Expert's value when NegotiationExpert is null or when
            // that field itself is null.
            model.NegotiationExpert = new ExpertModel
            {
                    Id = data.NegotiationExpert?.Id ?? data.Expert.Id,
                    Fullname = data.NegotiationExpert?.Fullname ?? data.Expert.Fullname
            };

            // Property is optional and stays unset without it. The time zone argument is used only
            // here, so it has no effect when Property is null.
            if (data.Property != null)
            {
                model.Property = new NegotiationPropertyModel
                {
                        Address = data.Property.Address,
                        Id = data.Property.Id,
                        ImageUrl = data.Property.ImageUrl,
                        PropertyTimeZone = propertyTimeZone,
                        MarketPrice = data.Property.MarketPrice,
                        MinAdvertPrice = data.Property.MinAdvertPrice,
                        MaxAdvertPrice = data.Property.MaxAdvertPrice,
                        PriceText = data.Property.PriceText,
                        RegionType = data.Property.RegionType,
                        ClosingDate = data.Property.ClosingDate,
                        OtherNotesOfInterestCount = data.Property.OtherNotesOfInterestCount,
                        LastActionCompleted = data.Property.LastActionCompleted
                };
            }

            // BuyerAdditionalDetails is dereferenced without a check, here and again for
            // MoveInTimeFrameAsDate, so it must be present.
            model.BuyerAdditionalDetails = new BuyerAdditionalDetailsModel
            {
                    IsPbConnected = data.BuyerAdditionalDetails.IsPbConnected,
                    IsInChain = data.BuyerAdditionalDetails.IsInChain,
                    PropertyToSell = data.BuyerAdditionalDetails.PropertyToSell,
                    MoveTimeframe = data.BuyerAdditionalDetails.MoveTimeframe,
                    CashSource = data.BuyerAdditionalDetails.CashSource,
                    ChainTimeFrameAgreed = data.BuyerAdditionalDetails.ChainTimeFrameAgreed,
                    MortgageAgreementStatus = data.BuyerAdditionalDetails.MortgageAgreementStatus,
                    MortgageRequired = data.BuyerAdditionalDetails.MortgageRequired,
                    PropertyId = data.BuyerAdditionalDetails.PropertyId,
                    SaleProgression = data.BuyerAdditionalDetails.SaleProgression,
                    TimeOnMarket = data.BuyerAdditionalDetails.TimeOnMarket,
                    ConsentedForMAB = data.BuyerAdditionalDetails.ConsentedForMAB
            };

            // Lawyer is optional. A missing Id becomes the default of its type through
            // GetValueOrDefault, and Line1 and Line2 become the house name or number and the
            // street.
            if (data.Lawyer != null)
            {
                model.Lawyer = new LawyerDetails
                {
                        Id = data.Lawyer.Id.GetValueOrDefault(),
                        Address = new LawyerAddress
                        {
                                HouseNameNumber = data.Lawyer.Line1,
                                Street = data.Lawyer.Line2,
                                Town = data.Lawyer.Town,
                                County = data.Lawyer.County,
                                Postcode = data.Lawyer.Postcode
                        },
                        Name = data.Lawyer.Name,
                        Firm = data.Lawyer.Firm,
                        Email = data.Lawyer.Email,
                        Telephone = data.Lawyer.Telephone,
                        ReferenceNumber = data.Lawyer.Reference,
                        IsDeferredPayment = data.Lawyer.IsDeferredPayment,
                        HasUnlockedDefaultLawyer = data.Lawyer.HasUnlockedEzieLawyer
                };
            }

            // Mapped like Lawyer, except that HasUnlockedDefaultLawyer is not set, so it keeps the
            // LawyerDetails default.
            if (data.DefaultLawyer != null)
            {
                model.DefaultLawyer = new LawyerDetails
                {
                        Id = data.DefaultLawyer.Id.GetValueOrDefault(),
                        Address = new LawyerAddress
                        {
                                HouseNameNumber = data.DefaultLawyer.Line1,
                                Street = data.DefaultLawyer.Line2,
                                Town = data.DefaultLawyer.Town,
                                County = data.DefaultLawyer.County,
                                Postcode = data.DefaultLawyer.Postcode
                        },
                        Name = data.DefaultLawyer.Name,
                        Firm = data.DefaultLawyer.Firm,
                        Email = data.DefaultLawyer.Email,
                        Telephone = data.DefaultLawyer.Telephone,
                        ReferenceNumber = data.DefaultLawyer.Reference,
                        IsDeferredPayment = data.DefaultLawyer.IsDeferredPayment
                };
            }

            model.MoveInTimeFrameAsDate = data.BuyerAdditionalDetails.MoveTimeframe;
            // Replaces the LatestOfferId taken earlier from the first history entry, so the result
            // carries LastOfferHistoryId. The earlier read still throws on an empty history.
            model.LatestOfferId = data.LastOfferHistoryId;
            model.PreviousBuyersOfferDetails = data.PreviousBuyersOfferDetails;

            return model;
        }
    }
}
