/*
 * Loads a drawable resource by name and scales it to fit a box 30 dp wide by the given line
 * height. If a non-empty hex colour is passed, it also tints the result. The method returns null
 * when the resource decodes to no bitmap.
 */
namespace Dranono.Mobile.Droid.CustomRenderers.DataInput
{
    using System;

    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;

    using Xamarin.Forms.Platform.Android;

    public static class BrandedRendererHelper
    {
        public static Drawable GetDrawableImageToFit(
            Context context,
            string rightImageName,
            int lineHeight,
            int displayDensity,
            string tintColor = "")
        {
            Drawable displayImageDrawable = null;
            var resourceId = DrawableUtils.DrawableResourceIdForName(rightImageName);
            // BitmapFactory.DecodeResource returns null when the resource can't be decoded, which
            // leaves the result null.
            var bitmap = BitmapFactory.DecodeResource(context.Resources, resourceId);

            if(bitmap != null)
            {
                // At density 2 this gives 60 px, and the height is the line height passed in.
                var width = 30 * displayDensity; // button width to fit up and down lines
                var height = lineHeight;

                displayImageDrawable = DrawableUtils.GetSizedBitmapImageToFit(context.Resources, bitmap, width, height);
            }

            //tint the image if a tint colour is given
            if (!String.IsNullOrEmpty(tintColor))
            {
                var tintColorObject = Xamarin.Forms.Color.FromHex(tintColor).ToAndroid();
                // SrcIn keeps the image's alpha shape and fills it with the tint colour. The
                // null-conditional skips this when no bitmap was decoded.
                displayImageDrawable?.SetColorFilter(tintColorObject, PorterDuff.Mode.SrcIn);
            }

            return displayImageDrawable;
        }
    }
}
