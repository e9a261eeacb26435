/*
 * Carries URLs for one image at several sizes; Url and ThumbnailUrl expose the retina medium and
 * retina small variants, so other sizes are reached only through their own properties.
 */
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Services.Common.Models.Domain
{
    public class ImageDetails : IGalleryImage
    {
        public string Title { get; set; }
        public string Small { get; set; }
        public string Medium { get; set; }
        public string SmallRetina { get; set; }
        public string MediumRetina { get; set; }
        public string TabletFullSize { get; set; }
        public string TabletFullSizeRetina { get; set; }
        public string Url => MediumRetina;
        public string ThumbnailUrl => SmallRetina;
    }
}
