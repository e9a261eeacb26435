/*
 * Applies a RangeSliderEffect's colors, thumb images and bar height to a native RangeSliderControl
 * when the effect attaches. OnAttached finds the effect on the element and tints the control. It
 * then redraws both thumb images from a drawable resource at their current pixel sizes through
 * ConvertToBitmap, and sets the bar height in physical pixels. Detaching changes nothing back.
 */
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Shared.Common.Effects;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ContextWrapper = Android.Content.ContextWrapper;

namespace Dranono.Mobile.Droid.Effects
{
    public class RangeSliderPlatformEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // FirstOrDefault yields null when the element carries no RangeSliderEffect, and then
            // nothing is changed.
            var effect =
                (RangeSliderEffect)Element.Effects.FirstOrDefault(e => e is RangeSliderEffect);
            if (effect != null)
            {
                // Only a RangeSliderControl native view is styled; any other control type is left
                // as it is.
                if (Control is RangeSliderControl sliderControl)
                {
                    var highlightColor = effect.HighlightColor.ToAndroid();
                    // Alpha 70 of 255 (about 27% opacity) makes the default track a faint version
                    // of the highlight color, while ActiveColor below gets a fresh, fully opaque
                    // conversion.
                    highlightColor.A = 70;
                    sliderControl.DefaultColor = highlightColor;
                    var activeColor = effect.HighlightColor.ToAndroid();
                    sliderControl.ActiveColor = activeColor;

                    var drawable = (BitmapDrawable)DrawableUtils.GetDrawableForResource(CrossCurrentActivity.Current.Activity, Resource.Drawable.thumb_background_selected);
                    if (drawable != null)
                    {
                        // The new thumbs keep the pixel size of the existing thumb images, so both
                        // images must already be set; normal and pressed thumbs are drawn from the
                        // same drawable and look alike.
                        sliderControl.ThumbImage =
                            ConvertToBitmap(drawable, sliderControl.ThumbImage.Width, sliderControl.ThumbImage.Height);
                        sliderControl.ThumbPressedImage = ConvertToBitmap(drawable, sliderControl.ThumbPressedImage.Width, sliderControl.ThumbPressedImage.Height);
                    }

                    // Converts 2.1 density-independent pixels to physical pixels, e.g. a density
                    // of 3.0 gives 6.3 px.
                    var barHeight = 2.1f * CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density;

                    sliderControl.SetBarHeight(barHeight);
                }
            }
        }

        /// <summary>
        /// Renders the drawable into a new ARGB_8888 bitmap of the given size; SetBounds stretches
        /// the drawable to fill the whole bitmap before it is drawn.
        /// </summary>
        private static Bitmap ConvertToBitmap(Drawable drawable, int widthPixels, int heightPixels)
        {
            var bitmap = Bitmap.CreateBitmap(widthPixels, heightPixels, Bitmap.Config.Argb8888);
            var canvas = new Android.Graphics.Canvas(bitmap);
            drawable.SetBounds(0, 0, widthPixels, heightPixels);
            drawable.Draw(canvas);
            return bitmap;
        }

        protected override void OnDetached()
        {
        }
    }
}
