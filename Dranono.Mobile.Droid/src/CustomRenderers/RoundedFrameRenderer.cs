/*
 * Frame renderer whose drawing override only calls the base FrameRenderer, so frames render
 * exactly as the stock renderer draws them.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class RoundedFrameRenderer : FrameRenderer
    {
        public RoundedFrameRenderer(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
        }
    }
}
