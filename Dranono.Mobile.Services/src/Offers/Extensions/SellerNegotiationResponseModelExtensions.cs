/*
 * Converts a seller-side negotiation response into the seller negotiation domain model.
 * MapToSellerNegotiationModel first builds the history list, then takes the latest offer, the
 * latest offer date and the key history entries from that list. Next it composes display strings
 * for the buyer's buying, financial and move position. Last it copies the remaining response
 * fields into nested expert, buyer, property, offerer, lawyer and agent models. The first entry of
 * AdditionalBuyers becomes the primary offerer and the rest become additional offerers, so both
 * steps depend on the same list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation;
using Dranono.Mobile.Services.Offers.Models.Domain;
using Dranono.Mobile.Services.Offers.Models.Response;

namespace Dranono.Mobile.Services.Offers.Extensions
{
    public static class SellerNegotiationResponseModelExtensions
    {
        /// <summary>
        /// Builds the full seller model and hands it back typed as the base model, so callers that
        /// only need the shared negotiation fields get the seller data too.
        /// </summary>
        public static BaseNegotiationModel MapToBaseNegotiationModel(this SellerNegotiationResponseModel data)
        {
            return data.MapToSellerNegotiationModel();
        }

        public static SellerNegotiationModel MapToSellerNegotiationModel(this SellerNegotiationResponseModel data)
        {
            // The history list is built once and reused by every lookup below, so all of them see
            // the same mapped entries with UTC-kinded dates.
            var offerHistory = GetNegotiationHistoryOffers(data);

            // The first history entry is taken as the latest offer, so the order of OfferHistories
            // in the response decides which entry this is. On an empty list this is null, and
            // LatestOfferId and ExpertNegotiating fall back to 0 and false.
            var latestOffer = offerHistory.FirstOrDefault();

            // The latest date is chosen by date, not by list position, and counts only entries
            // that are made, updated or counter offers.
            var latestOfferDate = GetLatestOfferDate(offerHistory);

            // This finds the first entry that is not an expert negotiating or not-negotiating
            // marker, so expert-only steps are skipped when the latest real action is read.
            var negotiationHistoryLatestOffererAction = offerHistory.FirstOrDefault(x =>
                x.OfferStatus != OfferStatus.ExpertNegotiating && x.OfferStatus != OfferStatus.ExpertNotNegotiating);

            var negotiationHistoryOffererOffer = offerHistory.FirstOrDefault(x =>
                x.DranoNoUserId.Equals(data.BuyerId) && x.OfferStatus == OfferStatus.OfferMade || x.OfferStatus == OfferStatus.OfferUpdated);

            // The seller's previous offer is mapped on its own. It is null when the response
            // carries no previous seller offer.
            var negotiationHistoryOffereeOffer = MapToNegotiationHistoryOfferModel(data.PreviousSellersOfferDetails, data.OfferStatus);
            
            var buyingPosition = GetBuyingPosition(data);
            var financialPosition = GetFinancialPosition(data);
            var moveTimeFrame = GetMoveTimeFrame(data);
            
            var chainText = GetChainText(data);
            // The chain sentence is appended to the timescale. For example, a missing move date
            // with no chain gives "No timescale - There is no chain."
            moveTimeFrame += chainText;

            var additionalOfferers = GetAdditionalOfferers(data);

            OffererResponseModel primaryOfferer = null;

            // The first additional buyer supplies the primary offerer's contact details. When the
            // list is empty, the placeholders and BuyerName below are used instead.
            if (data.AdditionalBuyers.Any())
            {
                primaryOfferer = data.AdditionalBuyers.First();
            }

            return new SellerNegotiationModel()
            {
                LatestOfferId = latestOffer?.Id ?? 0,
                LatestOfferDate = latestOfferDate,
                LastOfferHistoryId = data.LastOfferHistoryId ?? 0,
                ExpertNegotiating = latestOffer?.ExpertNegotiating ?? false,

                OfferHistory = offerHistory,
                CanOffereeNegotiate = data.CanOffereeNegotiate,
                NegotiationHistoryLatestOfferActionStatus = negotiationHistoryLatestOffererAction.OfferStatus,
                OfferStatus = data.OfferStatus,
                NegotiationHistoryOffererOffer = negotiationHistoryOffererOffer,
                NegotiationHistoryOffereeOffer = negotiationHistoryOffereeOffer,
                BuyerHasLawyer = data.BuyerHasLawyer,
                AlreadyAcceptedAnotherOffer = data.AlreadyAccepted,
                IsInAuctionLockdownPeriod = data.IsInAuctionLockdownPeriod,

                CanWithdrawOffer = data.CanWithdrawOffer,

                Expert = new ExpertModel()
                {
                    Id = data.Expert.Id,
                    Fullname = data.Expert.Fullname
                },

                NegotiationExpert = new ExpertModel()
                {
                    Id = data.NegotiationExpert?.Id ?? data.Expert.Id,
                    Fullname = data.NegotiationExpert?.Fullname ?? data.Expert.Fullname
                },

                BuyerAdditionalDetails = new BuyerAdditionalDetailsModel()
                {
                    IsPbConnected = data.BuyerAdditionalDetails.IsPbConnected,
                    IsInChain = data.BuyerAdditionalDetails.IsInChain,
                    PropertyToSell = data.BuyerAdditionalDetails.PropertyToSell,
                    BuyingPosition = buyingPosition,
                    FinancialPosition = financialPosition,
                    MoveTimeFrameText = moveTimeFrame,
                    MoveTimeframe = data.BuyerAdditionalDetails.MoveTimeframe,
                    CashSource = data.BuyerAdditionalDetails.CashSource,
                    ChainTimeFrameAgreed = data.BuyerAdditionalDetails.ChainTimeFrameAgreed,
                    MortgageAgreementStatus = data.BuyerAdditionalDetails.MortgageAgreementStatus,
                    MortgageRequired = data.BuyerAdditionalDetails.MortgageRequired,
                    PropertyId = data.BuyerAdditionalDetails.PropertyId,
                    SaleProgression = data.BuyerAdditionalDetails.SaleProgression,
                    TimeOnMarket = data.BuyerAdditionalDetails.TimeOnMarket,
                },

                Property = new NegotiationPropertyModel()
                {
                    Address = data.Property.Address,
                    Id = data.Property.Id,
                    ImageUrl = data.Property.ImageUrl,
                    PropertyTimeZone = data.Property.PropertyTimeZone,
                    MarketPrice = data.Property.MarketPrice,
                    MinAdvertPrice = data.Property.MinAdvertPrice,
                    MaxAdvertPrice = data.Property.MaxAdvertPrice,
                    PriceText = data.Property.PriceText,
                    RegionType = data.Property.RegionType,
                    ClosingDate = data.Property.ClosingDate,
                    OtherNotesOfInterestCount = data.Property.OtherNotesOfInterestCount,
                    LastActionCompleted = data.Property.LastActionCompleted,
                },

                PrimaryOfferer = new OffererModel()
                {
                    Id = data.BuyerId,
                    Email = primaryOfferer != null ? primaryOfferer.Email : "Email not available",
                    Name = primaryOfferer != null ? primaryOfferer.FormattedFullName : data.BuyerName,
                    Forename = primaryOfferer?.Forename ?? null,
                    Middlename = primaryOfferer?.Middlename ?? null,
                    Surname = primaryOfferer?.Surname ?? null,
                    Phone = primaryOfferer != null ? primaryOfferer.Phone : "Contact number not available",
                    DateOfBirth = primaryOfferer?.DateOfBirth ?? null
                },

                Lawyer = new LawyerDetails()
                {
                    Id = data.Lawyer.Id ?? 0,
                    Address = new LawyerAddress()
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
                    HasUnlockedDefaultLawyer = data.Lawyer.HasUnlockedEzieLawyer,
                    DeferredPaymentMethod = data.Lawyer.DeferredPaymentMethod
                },
                
                DefaultLawyer = new LawyerDetails()
                {
                    Id = data.DefaultLawyer.Id ?? 0,
                    Address = new LawyerAddress()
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
                    IsDeferredPayment = data.DefaultLawyer.IsDeferredPayment,
                },

                AdditionalOfferers = additionalOfferers,

                BuyingAgent = new ExpertViewModel()
                {
                    Id = data.BuyingAgent?.Id,
                    Fullname = data.BuyingAgent?.Fullname ?? "Name not available",
                    Email = data.BuyingAgent?.Email ?? "Email not available",
                    Phone = data.BuyingAgent?.Phone ?? "Contact number not available"
                }
            };
        }
 
        /// <summary>
        /// Each response entry becomes a history model. SpecifyKind marks the date as UTC without
        /// shifting its clock value. Every entry gets the Seller role and the response-wide
        /// AlreadyAccepted flag, and the list keeps the response order.
        /// </summary>
        private static List<NegotiationHistoryOfferModel> GetNegotiationHistoryOffers(SellerNegotiationResponseModel data)
            => data.OfferHistories
                .Select(x => new NegotiationHistoryOfferModel()
                {
                    Id = x.Id,
                    OfferId = x.OfferId,
                    Amount = x.Amount,
                    Date = DateTime.SpecifyKind(x.Date, DateTimeKind.Utc),
                    IsPbConnected = x.IsPbConnected,
                    ExpertNegotiating = x.ExpertNegotiating,
                    OfferStatus = x.Status,
                    Comment = x.Comment,

                    DranoNoUserId = x.DranoNoUserId,
                    AlreadyAcceptedAnotherOffer = data.AlreadyAccepted,
                    OfferNegotiationUserRole = UserRole.Seller,
                    ActionedUserFullName = x.ActionedUserFullName
                })
                .ToList();

        /// <summary>
        /// Builds the buying-position text from whether the buyer has a property to sell and
        /// whether that sale is on the market.
        /// </summary>
        private static string GetBuyingPosition(SellerNegotiationResponseModel data)
        {
            var isOwner = data.BuyerAdditionalDetails.PropertyToSell;
            var isOnTheMarket = data.BuyerAdditionalDetails.SaleProgression == SaleProgressOption.OnTheMarket;

            if (isOwner)
            {
                // For example, a property to sell whose SaleProgression is anything other than
                // OnTheMarket gives "Property to sell - not on the market".
                return $"Property to sell - {(isOnTheMarket ? "" : "not")} on the market";
            }

            return "Nothing to sell";
        }

        /// <summary>
        /// A required mortgage takes precedence over the cash source, so the cash text only appears
        /// when no mortgage is needed.
        /// </summary>
        private static string GetFinancialPosition(SellerNegotiationResponseModel data)
        {
            var isMortgage = data.BuyerAdditionalDetails.MortgageRequired;
            // Only AgreedInPrinciple counts as approved, and every other agreement status gives
            // "not approved".
            var isApproved = data.BuyerAdditionalDetails.MortgageAgreementStatus == MortgageAgreementStatus.AgreedInPrinciple;

            if (isMortgage)
            {
                return $"Mortgage required - {(isApproved ? "" : "not")} approved";
            }

            if (data.BuyerAdditionalDetails.CashSource == null)
            {
                return $"Cash offer";
            }

            // The cash source is written in its default string form. It is not passed through the
            // ToFriendly helpers.
            return $"Cash offer, from {data.BuyerAdditionalDetails.CashSource}";
        }

        /// <summary>
        /// Builds the move-date sentence that MapToSellerNegotiationModel later extends with the
        /// chain text.
        /// </summary>
        private static string GetMoveTimeFrame(SellerNegotiationResponseModel data)
        {
            var date = data.BuyerAdditionalDetails.MoveTimeframe;

            // Both a null date and DateTime.MinValue count as no timescale.
            if (date == null || date == DateTime.MinValue)
            {
                return $"No timescale";
            }

            return $"Aiming to move on {date.Value.GetDateTimeExtended().ToString(DateTimeFormat.LongDateLongName, DateFormatStyle.Normal)}";
        }

        /// <summary>
        /// Returns a suffix that starts with " - ", because it is appended straight onto the
        /// move-timeframe text.
        /// </summary>
        private static string GetChainText(SellerNegotiationResponseModel data)
        {
            var isInChain = data.BuyerAdditionalDetails.IsInChain;

            var isInAgreement = data.BuyerAdditionalDetails.ChainTimeFrameAgreed;

            // A null IsInChain is treated as no chain.
            if (!isInChain.HasValue || !isInChain.Value)
            {
                return $" - There is no chain.";
            }

            var stringBuilder = new System.Text.StringBuilder();

            stringBuilder.Append($" - There is a chain, ");

            // A null ChainTimeFrameAgreed is treated as not agreed. For example, being in a chain
            // with a null agreement gives " - There is a chain, which has not yet agreed this
            // timescale".
            if (isInAgreement.HasValue && isInAgreement.Value)
            {
                stringBuilder.Append($"which is in agreement to this timescale");
            }
            else
            {
                stringBuilder.Append($"which has not yet agreed this timescale");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The first buyer is skipped because it is already the primary offerer, and the index
        /// restarts at 0 after Skip. For example, buyers [A, B, C] give B "Additional Buyer 1" and
        /// C "Additional Buyer 2", while A appears only as the primary offerer.
        /// </summary>
        private static List<OffererModel> GetAdditionalOfferers(SellerNegotiationResponseModel data)
           => data.AdditionalBuyers.Skip(1)
               .Select((x, index) => new OffererModel()
               {
                   Id = x.Id,
                   Email = x.Email,
                   Name = x.FormattedFullName,
                   Forename = x.Forename,
                   Middlename = x.Middlename,
                   Surname = x.Surname,
                   Phone = x.Phone,
                   DateOfBirth = x.DateOfBirth,
                   Title = $"Additional Buyer {index + 1}"
               })
               .ToList();

        /// <summary>
        /// Maps a single response entry, with null in giving null out.
        /// </summary>
        private static NegotiationHistoryOfferModel MapToNegotiationHistoryOfferModel(
            OfferHistoryResponseModel model, OfferStatus offerStatus)
        {
            if (model == null)
            {
                return null;
            }

            return new NegotiationHistoryOfferModel()
            {
                Id = model.Id,
                OfferId = model.OfferId,
                DranoNoUserId = model.DranoNoUserId,
                Date = model.Date,
                OfferStatus = model.Status == 0 ? offerStatus : model.Status,
                Amount = model.Amount,
                Comment = model.Comment,
                IsPbConnected = model.IsPbConnected,
                ExpertNegotiating = model.ExpertNegotiating,
                CanOffereeNegotiate = model.CanOffereeNegotiate,
                ActionedByCurrentUser = model.ActionedByCurrentUser,
                CurrentUserIsExpert = model.CurrentUserIsExpert,
                ActionedUserFullName = model.ActionedUserFullName,
            };
        }

        /// <summary>
        /// Precondition: at least one entry must be a made, updated or counter offer, because First
        /// throws InvalidOperationException when the filter leaves nothing. When several entries
        /// match, the one with the greatest date wins.
        /// </summary>
        private static DateTime GetLatestOfferDate(IEnumerable<NegotiationHistoryOfferModel> offerHistory)
        {
            return offerHistory
                .Where(x => x.OfferStatus == OfferStatus.OfferUpdated ||
                            x.OfferStatus == OfferStatus.OfferMade ||
                            x.OfferStatus == OfferStatus.CounterOfferMade)
                .OrderByDescending(x => x.Date)
                .First()
                .Date;
        }
    }
}
