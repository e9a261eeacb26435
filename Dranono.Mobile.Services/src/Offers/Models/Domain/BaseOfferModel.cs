/*
 * Holds one offer's property, party, price and status data for display, and is built from a
 * PropertyOfferModel by the generic From factory. Its computed properties derive display text and
 * flags: price text falls back to a default label, the market price picks among three sources, and
 * status checks group OfferStatus values. The price getters resolve IPriceFormatter from the IoC
 * container on every read, and OtherParty reads the logged-in user, so both must be set up before
 * those getters run.
 */
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Extensions;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class BaseOfferModel
    {
        /// <summary>
        /// Default sale label; FormattedMarketPrice compares against it so the label alone is never
        /// shown as a price.
        /// </summary>
        private const string DefaultPriceTextPrice = "Asking price";
        private string _priceText;

        public int Id { get; set; }
        public int PropertyId { get; set; }
        public string ListingId { get; set; }
        public string ImageUrl { get; set; }
        public string Address { get; set; }
        public string Title { get; set; }
        public OfferStatus OfferStatus { get; set; }
        public string PropertyAddress { get; set; }
        public string OffererName { get; set; }
        public string OffereeName { get; set; }
        public decimal OffererOfferAmount { get; set; }
        public decimal LastAmount { get; set; }
        public DateTime ActionDate { get; set; }
        public bool IsToLet { get; set; }
        public bool IsOwnProperty { get; set; }
        public RentFrequency? RentFrequency { get; set; }
        public string MarketPriceFormatted { get; set; }
        public IanaTimeZone PropertyTimeZone { get; set; }
        public int SellerId { get; set; }
        public decimal? MarketPrice { get; set; }

        public string PriceText
        {
            get
            {
                // Null or whitespace text gives an empty string for lettings and the default label
                // for sales, so a sale with no text reads "Asking price".
                if (string.IsNullOrWhiteSpace(_priceText))
                {
                    return IsToLet ? string.Empty : DefaultPriceTextPrice;
                }

                return _priceText;
            }
            set => _priceText = value;
        }

        /// <summary>
        /// Tries three sources in order: a positive MarketPrice, then a non-empty
        /// MarketPriceFormatted, then PriceText unless it is the default label. For a sale with
        /// MarketPrice null, no preformatted text and no price text, PriceText yields "Asking
        /// price", which matches the default and gives an empty string.
        /// </summary>
        public string FormattedMarketPrice
        {
            get
            {
                var priceFormatter = IoC.Container.Get<IPriceFormatter>();

                if (MarketPrice.HasValue && MarketPrice.Value > 0)
                {
                    if (IsToLet)
                    {
                        // Unset becomes Monthly; a null RentFrequency is not Unset, so it is
                        // passed to the formatter as null.
                        var rentFrequency = RentFrequency == Enums.RentFrequency.Unset ? Enums.RentFrequency.Monthly : RentFrequency;
                        return priceFormatter.From(MarketPrice.Value, rentFrequency);
                    }

                    return priceFormatter.From(MarketPrice.Value);
                }

                if (!string.IsNullOrEmpty(MarketPriceFormatted))
                {
                    return MarketPriceFormatted;
                }

                return PriceText == DefaultPriceTextPrice ? string.Empty : PriceText;
            }
        }
        /// <summary>
        /// When the seller is not the logged-in user, the other party is the property owner
        /// (OffereeName); otherwise it is the offerer.
        /// </summary>
        public string OtherParty =>
            SellerId != AuthenticationHelper.LoggedInUser.Id
                ? OffereeName
                : OffererName;

        /// <summary>
        /// Converted with PropertyTimeZone, which From always sets to NotSet.
        /// </summary>
        public DateTimeExtended ActionDateExtended => ActionDate.GetDateTimeExtended(PropertyTimeZone);

        public string OfferSummary => OfferStatusConverter.OfferSummary(OfferStatus, OffererName, IsOwnProperty);
        /// <summary>
        /// RentFrequency is passed as is here, so Unset is not mapped to Monthly as it is in
        /// FormattedMarketPrice.
        /// </summary>
        public string FormattedOfferAmount => IoC.Container.Get<IPriceFormatter>().From(OffererOfferAmount, RentFrequency);
        public bool IsAccepted => OfferStatus == OfferStatus.Acceptable || OfferStatus == OfferStatus.Accepted;

        /// <summary>
        /// Declined counts as completed along with both accepted states; every other status is not
        /// completed.
        /// </summary>
        public bool IsCompleted => IsAccepted || OfferStatus == OfferStatus.Declined;

        public bool IsNotCompleted => !IsCompleted;

        public string ViewingAs
        {
            get
            {
                // The code comes from IsToLet and IsOwnProperty; IsViewingAsBuyer and
                // IsViewingAsTenant compare against "B" and "T".
                if (IsToLet)
                {
                    return IsOwnProperty ? "L" : "T";
                }

                return IsOwnProperty ? "S" : "B";
            }
        }

        public bool IsViewingAsBuyer => ViewingAs == "B";

        public bool IsViewingAsTenant => ViewingAs == "T";

        public string FormattedActionDate =>
            ActionDateExtended.ToString(DateTimeFormat.TimeAgo, DateFormatStyle.Normal);

        public static T From<T>(PropertyOfferModel propertyOffer)
            where T : BaseOfferModel, new()
        {
            // For sales, a non-blank price qualifier replaces the price text; lettings keep the
            // property's price text.
            var priceText = propertyOffer.Property.PriceText;
            if (propertyOffer.Property.IsToLet.Equals(false))
            {
                priceText = !string.IsNullOrWhiteSpace(propertyOffer.Property.PriceQualifier) ? propertyOffer.Property.PriceQualifier : propertyOffer.Property.PriceText;
            }

            // Property, its Address and Owner, and Offerer must be non-null, and DateActioned must
            // hold a value, or this initializer throws. Address and PropertyAddress get the same
            // formatted address, and OffererOfferAmount and LastAmount both start at the offer
            // amount.
            return new T
            {
                Id = propertyOffer.Id,
                PropertyId = propertyOffer.Property.Id,
                ListingId = propertyOffer.Property.ListingId,
                ImageUrl = propertyOffer.Property.ImageUrl,
                Address = propertyOffer.Property.Address.FormattedAddress,
                Title = propertyOffer.Property.Title,
                OfferStatus = propertyOffer.Status,
                PropertyAddress = propertyOffer.Property.Address.FormattedAddress,
                OffererName = propertyOffer.Offerer.FullName,
                OffereeName = propertyOffer.Property.Owner.FullName,
                OffererOfferAmount = propertyOffer.Amount,
                LastAmount = propertyOffer.Amount,
                ActionDate = propertyOffer.DateActioned.Value,
                IsToLet = propertyOffer.Property.IsToLet,
                IsOwnProperty = propertyOffer.IsOwnProperty,
                RentFrequency = propertyOffer.Property.RentFrequency,
                SellerId = propertyOffer.Property.Owner.UserId,
                MarketPrice = propertyOffer.Property.AskingPrice,
                PriceText = priceText,
                PropertyTimeZone = IanaTimeZone.NotSet,
            };
        }
    }
}
