/*
 * Row in an offer list. It holds property and listing ids, image and address, seller and buyer
 * role flags, party names and lawyer flags, the buyer's, agreed and last amounts, action and
 * closing dates, letting fields and price display values. It has no JsonProperty attributes, so
 * its JSON names follow serializer defaults.
 */
using System;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class OfferItemResponseModel
    {
        public int OfferId { get; set; }
        public int PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// Address and PropertyAddress are both present, and nothing here fills one from the other.
        /// </summary>
        public string Address { get; set; }
        public int? NumberOfBuyers { get; set; }

        public string Title { get; set; }
        public OfferStatus OfferStatus { get; set; }

        public bool IsSeller { get; set; }

        public bool IsBuyer { get; set; }

        public string PropertyAddress { get; set; }

        public string BuyerName { get; set; }

        public string SellerName { get; set; }

        public bool BuyerHasLawyer { get; set; }

        public bool SellerHasLawyer { get; set; }

        public string OtherParty { get; set; }

        public decimal BuyerOfferAmount { get; set; }

        /// <summary>
        /// Unlike BuyerOfferAmount and LastAmount, this amount is nullable, so it alone can be
        /// absent.
        /// </summary>
        public decimal? SellerAgreeAmount { get; set; }

        public decimal LastAmount { get; set; }

        public DateTime ActionDate { get; set; }

        public bool IsAccepted { get; set; }

        public bool ToLet { get; set; }

        public RentFrequency? RentalFrequency { get; set; }

        public OfferTenancyStatus? TenancyStatus { get; set; }

        public bool ExpertNegotiating { get; set; }

        public DateTime? ClosingDate { get; set; }

        public bool HideShortTitle { get; set; }

        /// <summary>
        /// Market price is held both as a nullable decimal and as preformatted text in
        /// MarketPriceFormatted; nothing here keeps the two in step.
        /// </summary>
        public decimal? MarketPrice { get; set; }

        public string MarketPriceFormatted { get; set; }

        public decimal? MinAdvertPrice { get; set; }

        public decimal? MaxAdvertPrice { get; set; }

        public string PriceText { get; set; }

        public string PriceQualifier { get; set; }
    }
}
