using Dranono.Mobile.Services.Common.Interfaces;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Controls
{
	/// <summary>
	/// Settable data holder for a gallery image, carrying a Xamarin.Forms ImageSource.
	/// </summary>
	public class GalleryImageWithSource : IGalleryImage
    {
		public string ThumbnailUrl { get; set; }
		public string Title { get; set; }
		public int ImageIndex { get; set; }
        public ImageSource Source { get; set; }
        public string Url { get; set; }
        public string ActiveUrl { get; set; }
    }
}
