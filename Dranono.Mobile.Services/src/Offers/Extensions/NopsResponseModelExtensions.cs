/*
 * Copies a Nops response into NopsDetails field by field and adds a HasExtras flag derived from
 * the extras list.
 */
namespace Dranono.Mobile.Services.Offers.Extensions
{
    using System.Linq;
    using Dranono.Mobile.Services.Offers.Models.Domain;
    using Dranono.Mobile.Services.Offers.Models.Response;

    public static class NopsResponseModelExtensions
    {
        public static NopsDetails MapNopsDetails(this NopsResponseModel data)
        {
            var response = new NopsDetails
            {
                    NopsDetailsId = data.Id,
                    PropertyAddress = data.PropertyAddress,
                    PropertyId = data.PropertyId,
                    SalePrice = data.SalePrice,
                    SaleDate = data.SaleDate,
                    Tenure = data.Tenure,
                    Seller = data.Seller,
                    Buyer = data.Buyer,
                    BuyerLawyer = data.BuyerLawyer,
                    SellerLawyer = data.SellerLawyer,
                    Extras = data.Extras?.ToList()
            };

            // When Extras is null, the lifted comparison null > 0 is false, so HasExtras is false
            // and Extras stays null. Extras is enumerated twice, once by ToList and once by Count.
            response.HasExtras = data.Extras?.Count() > 0;
            response.AdditionalBuyerNames = data.AdditionalBuyerNames;
            response.TermsOfOffer = data.TermsOfOffer;

            return response;
        }
    }
}
