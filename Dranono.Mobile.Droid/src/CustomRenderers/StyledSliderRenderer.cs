/*
 * For a StyledSlider, tints the seek bar's progress drawable with HighlightColor and replaces the
 * thumb with seek_bar_thumb. Plain sliders keep the base look. Both changes are made only when the
 * element changes.
 */
using Dranono.Mobile.Shared.Common.Controls;

using Android.Content;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Color = Android.Graphics.Color;
using PorterDuff = Android.Graphics.PorterDuff;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class StyledSliderRenderer : SliderRenderer
    {
        public StyledSliderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Slider> e)
        {
            base.OnElementChanged(e);

            var slider = Element as StyledSlider;
            if (slider != null)
            {
                var color = slider.HighlightColor.ToAndroid();
                var sliderControl = Control;
                // SrcIn keeps the drawable's shape and replaces its colors with the tint, across
                // the whole progress drawable.
                sliderControl.ProgressDrawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
                var thumb = DrawableUtils.GetDrawableForResource(Context, Resource.Drawable.seek_bar_thumb);
                // If the resource cannot be loaded, the default thumb stays.
                if (thumb != null)
                {
                    sliderControl.SetThumb(thumb);
                }
            }
        }
    }
}
