/*
 * Adjusts a buyer offer response by HTTP status; only a 409 Conflict changes the result.
 */
namespace Dranono.Mobile.Services.Offers.Extensions
{
    using System.Net;
    using Dranono.Mobile.Services.Offers.Models.Response;

    public static class BuyerOfferResponseModelExtensions
    {
        public static BuyerOfferResponseModel MapToBuyerOfferResponseModel(
            this BuyerOfferResponseModel model,
            HttpStatusCode statusCode,
            int propertyId)
        {
            // On Conflict the given model is discarded, and a new one marks the offer as already
            // submitted with only the property Id filled. Any other status returns the same
            // instance.
            if (statusCode == HttpStatusCode.Conflict)
            {
                return new BuyerOfferResponseModel
                {
                        OfferAlreadySubmittedForProperty = true,
                        Property = new BuyerOfferResponseModel.PropertyDetailsModel
                        {
                                Id = propertyId
                        }
                };
            }

            return model;
        }
    }
}
