using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Viewings.Models.Response;

namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    /// <summary>
    /// Extra detail for a single viewing. Unlike Viewing, ViewingId can't be null here.
    /// </summary>
    public class ViewingDetails
    {
        /// <summary>
        ///     Viewing Id
        /// </summary>
        public int ViewingId { get; set; }
        
        /// <summary>
        ///     Property ID, may be null if the property is not found in Realestate DB
        /// </summary>
        public int? PropertyId { get; set; }

        /// <summary>
        ///     Listing ID present if the the property is on the Active list
        /// </summary>
        public string ListingId { get; set; }

        /// <summary>
        ///     Viewing purpose, has value only when user is seller
        /// </summary>
        public string ViewingPurpose { get; set; }
        
        /// <summary>
        ///     Viewer contact number, has value only when user is seller
        /// </summary>
        public string ViewerContactNumber { get; set; }

        /// <summary>
        ///     Buyer additional details
        /// </summary>
        public ViewingDetailResponseModel.BuyerAdditionalDetails BuyerDetails { get; set; }

        /// <summary>
        ///     Tenant additional details
        /// </summary>
        public ViewingDetailResponseModel.TenantAdditionalDetails TenantDetails { get; set; }

        /// <summary>
        ///     Property IANA time zone
        /// </summary>
        public IanaTimeZone PropertyTimeZone { get; set; }
        
        /// <summary>
        ///     True if the viewing is accompanied
        /// </summary>
        public bool IsAccompaniedViewing { get; set; }

        /// <summary>
        ///     Property image url
        /// </summary>
        public string ImageUrl { get; set; }
    }
}
