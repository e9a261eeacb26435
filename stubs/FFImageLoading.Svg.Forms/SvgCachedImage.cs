// Stand-in for FFImageLoading.Svg.Forms (not served here): the SVG image control, a plain
// CachedImage on this machine.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
