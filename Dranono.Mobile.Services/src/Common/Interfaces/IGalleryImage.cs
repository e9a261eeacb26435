/*
 * Describes a gallery image with read-only full and thumbnail URLs and a settable title.
 */
namespace Dranono.Mobile.Services.Common.Interfaces
{
    public interface IGalleryImage
    {
        string Url { get; }

        string ThumbnailUrl { get; }

        string Title { get; set; }
    }
}
