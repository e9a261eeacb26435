/*
 * Maps offer list items from the offers response into offer domain models. MapToOfferGroups sends
 * every item of four response lists through MapOfferItemResponseToOffer, which picks the model
 * type from the item's ToLet and IsBuyer flags. Rental models format their market price through an
 * IPriceFormatter resolved from the IoC container on each call. Sale models copy the formatted
 * price as received.
 */
namespace Dranono.Mobile.Services.Offers.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using Dranono.Mobile.Services.Common.Enums;
    using Dranono.Mobile.Services.Common.Formatters;
    using Dranono.Mobile.Services.InversionOfControl;
    using Dranono.Mobile.Services.Offers.Models.Domain;
    using Dranono.Mobile.Services.Offers.Models.Response;

    public static class OffersExtensionHelpers
    {
        /// <summary>
        /// There are three outcomes: ToLet with IsBuyer gives a TenantOfferModel, ToLet without it
        /// gives a LandlordOfferModel, and any item not to let gives a SellerOfferModel whatever
        /// IsBuyer holds. The time zone defaults to NotSet when omitted.
        /// </summary>
        public static BaseOfferModel MapOfferItemResponseToOffer(
            OfferItemResponseModel item,
            IanaTimeZone propertyTimeZone = IanaTimeZone.NotSet)
        {
            if (item.ToLet)
            {
                if (item.IsBuyer)
                {
                    // Buyer and seller names map onto offerer and offeree, and IsOwnProperty comes
                    // from IsSeller. The landlord branch below sets the same fields from the same
                    // sources and differs only in the model type.
                    return new TenantOfferModel
                    {
                            IsToLet = true,
                            ActionDate = item.ActionDate,
                            Address = item.Address,
                            OffererName = item.BuyerName,
                            OffererOfferAmount = item.BuyerOfferAmount,
                            ImageUrl = item.ImageUrl,
                            IsOwnProperty = item.IsSeller,
                            LastAmount = item.LastAmount,
                            Id = item.OfferId,
                            OfferStatus = item.OfferStatus,
                            PropertyAddress = item.PropertyAddress,
                            PropertyId = item.PropertyId,
                            ListingId = item.ListingId,
                            OffereeName = item.SellerName,
                            Title = item.Title,
                            RentFrequency = item.RentalFrequency,
                            TenancyStatus = item.TenancyStatus,
                            PropertyTimeZone = propertyTimeZone,
                            MarketPrice = item.MarketPrice,
                            MarketPriceFormatted = IoC.Container.Get<IPriceFormatter>().From(item.MarketPriceFormatted, item.RentalFrequency)
                    };
                }

                return new LandlordOfferModel
                {
                        IsToLet = true,
                        ActionDate = item.ActionDate,
                        Address = item.Address,
                        OffererName = item.BuyerName,
                        OffererOfferAmount = item.BuyerOfferAmount,
                        ImageUrl = item.ImageUrl,
                        IsOwnProperty = item.IsSeller,
                        LastAmount = item.LastAmount,
                        Id = item.OfferId,
                        OfferStatus = item.OfferStatus,
                        PropertyAddress = item.PropertyAddress,
                        PropertyId = item.PropertyId,
                        ListingId = item.ListingId,
                        OffereeName = item.SellerName,
                        Title = item.Title,
                        RentFrequency = item.RentalFrequency,
                        TenancyStatus = item.TenancyStatus,
                        PropertyTimeZone = propertyTimeZone,
                        MarketPrice = item.MarketPrice,
                        MarketPriceFormatted = IoC.Container.Get<IPriceFormatter>().From(item.MarketPriceFormatted, item.RentalFrequency)
                };
            }

            // The sale model has no rent frequency or tenancy status and sets PriceText instead. A
            // non-blank PriceQualifier wins, so a qualifier of only whitespace falls back to
            // PriceText.
            return new SellerOfferModel
            {
                    IsToLet = false,
                    ActionDate = item.ActionDate,
                    Address = item.Address,
                    OffererName = item.BuyerName,
                    OffererOfferAmount = item.BuyerOfferAmount,
                    ImageUrl = item.ImageUrl,
                    IsOwnProperty = item.IsSeller,
                    LastAmount = item.LastAmount,
                    Id = item.OfferId,
                    OfferStatus = item.OfferStatus,
                    PropertyAddress = item.PropertyAddress,
                    PropertyId = item.PropertyId,
                    ListingId = item.ListingId,
                    OffereeName = item.SellerName,
                    Title = item.Title,
                    PropertyTimeZone = propertyTimeZone,
                    MarketPrice = item.MarketPrice,
                    MarketPriceFormatted = item.MarketPriceFormatted,
                    PriceText = !string.IsNullOrWhiteSpace(item.PriceQualifier) ? item.PriceQualifier : item.PriceText
            };
        }
    }

    public static class OffersResponseModelExtensions
    {
        /// <summary>
        /// Returns one flat list rather than nested groups, in a fixed order: awaiting action,
        /// awaiting response, accepted, rejected. Each of the four lists must be non-null, since
        /// Select on a null source throws ArgumentNullException. An item that appears in two lists
        /// is mapped twice.
        /// </summary>
        public static ICollection<BaseOfferModel> MapToOfferGroups(this OffersResponseModel data, IanaTimeZone propertyTimeZone)
        {
            var groups = new List<BaseOfferModel>();
            groups.AddRange(data.OffersAwaitingAction.Select(x => OffersExtensionHelpers.MapOfferItemResponseToOffer(x, propertyTimeZone)));
            groups.AddRange(data.OffersAwaitingResponse.Select(x => OffersExtensionHelpers.MapOfferItemResponseToOffer(x, propertyTimeZone)));
            groups.AddRange(data.OffersHistoryAccepted.Select(x => OffersExtensionHelpers.MapOfferItemResponseToOffer(x, propertyTimeZone)));
            groups.AddRange(data.OffersHistoryRejected.Select(x => OffersExtensionHelpers.MapOfferItemResponseToOffer(x, propertyTimeZone)));

            return groups;
        }
    }
}
