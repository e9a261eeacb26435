/*
 * Describes a gallery image by id and builds both image URLs from that id on each read, through
 * the resize helper's large and small presets.
 */
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Services.Common.Models
{
    public class ListingImage : IGalleryImage
    {
        public string Id { get; set; }

        /// <summary>
        /// A null, empty or whitespace Id yields ListingMissingPhotoUrl instead.
        /// </summary>
        public string Url => string.IsNullOrWhiteSpace(Id) ? ListingMissingPhotoUrl : ImageProcessingResizerHelper.GetResizedImageUrlV1(Id, ImageResizePreset.large);

        public string ThumbnailUrl => string.IsNullOrWhiteSpace(Id) ? ListingMissingPhotoUrl : ImageProcessingResizerHelper.GetResizedImageUrlV1(Id, ImageResizePreset.small);

        public string Title { get; set; }

        public string ListingMissingPhotoUrl { get; set; }
    }
}
