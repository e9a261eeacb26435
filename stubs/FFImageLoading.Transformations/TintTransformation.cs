// Stand-in for FFImageLoading.Transformations (not served here): the tint the XAML declares. No
// image is drawn on this machine, so it only keeps its settings.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public string HexColor { get; set; }
        public bool EnableSolidColor { get; set; }
        public string Key => $"TintTransformation,{HexColor},{EnableSolidColor}";
    }
}
