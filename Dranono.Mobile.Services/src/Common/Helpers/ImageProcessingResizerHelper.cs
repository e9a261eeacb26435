/*
 * Builds image URLs from a fixed image host, a resize preset and a file name.
 */
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.SiteConfig;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public static class ImageProcessingResizerHelper
    {
        /// <summary>
        /// A null or empty name gives an empty string. Otherwise the preset's string form becomes
        /// one path segment, between the host path and the file name.
        /// </summary>
        public static string GetResizedImageUrlV1(string fileName, ImageResizePreset preset)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }
            
            return $"{GetDomain()}{preset}/{fileName}";
        }

        private static string GetDomain()
        {
            return "https://images.example/images/";
        }

        private static string GetBaseUrl()
        {
            // Gives null when no ISiteConfig is obtained, through the null-conditional operator.
            return IoC.Container.TryGet<ISiteConfig>()?.BaseDomain;
        }
    }
}
