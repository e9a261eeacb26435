/*
 * Builds a ViewingDetails domain object from a deserialized viewing detail response. The viewing
 * id comes from the caller because the response model carries no id of its own.
 */
using Dranono.Mobile.Services.Viewings.Models.Domain;
using Dranono.Mobile.Services.Viewings.Models.Response;

namespace Dranono.Mobile.Services.Viewings.Models.Extensions
{
    public static class ViewingDetailsResponseModelExtensions
    {
        /// <summary>
        /// A null data throws NullReferenceException on the first property read. ListingId, the
        /// counts and BuyerAttended are not carried over.
        /// </summary>
        public static ViewingDetails MapToViewingDetails(this ViewingDetailResponseModel data, int viewingId)
        {
            var viewingDetails = new ViewingDetails()
            {
                ViewingId = viewingId,
                PropertyId = data.PropertyId,
                ViewingPurpose = data.ViewingPurpose,
                ViewerContactNumber = data.ViewerContactNumber,
                BuyerDetails = data.BuyerDetails,
                TenantDetails = data.TenantDetails,
                PropertyTimeZone = data.PropertyTimeZone,
                IsAccompaniedViewing = data.AccompaniedViewing,
                ImageUrl = data.ImageUrl
            };

            return viewingDetails;
        }
    }
}
