/*
 * Carries the id, formatted price, address, and thumbnail and image URLs of one similar listing as
 * plain settable properties.
 */
using Dranono.Mobile.Shared.Controls;

namespace Dranono.Mobile.Core.Common.Controls.SimilarListingsControl.Models
{
    public class SimilarListingModel : ITemplateSelector
    {
        /// <summary>
        /// Every instance returns this same fixed template key through ITemplateSelector.
        /// </summary>
        public string TemplateName => "SimilarListing";

        public string ListingId { get; set; }

        public string FormattedListPrice { get; set; }

        public string FormattedAddress { get; set; }

        public string PropertyThumbnailUrl { get; set; }

        public string PropertyImageUrl { get; set; }
    }
}
