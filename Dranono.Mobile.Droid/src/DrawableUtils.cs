/*
 * Scales bitmaps to fit inside a width and height box while keeping their aspect ratio, looks up
 * drawables by resource id or by field name, and converts density-independent pixels to screen
 * pixels. Each method is static and stands alone; the BitmapDrawable overload only unwraps its
 * bitmap and passes it to the Bitmap overload.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Lang;

namespace Dranono.Mobile.Droid
{
	public static class DrawableUtils
	{
		public static BitmapDrawable GetSizedBitmapImageToFit(Android.Content.Res.Resources resourcesInstance, BitmapDrawable drawableImage, int maxWidth, int maxHeight)
		{
			var bitmap = drawableImage.Bitmap;
			return GetSizedBitmapImageToFit(resourcesInstance, bitmap, maxWidth, maxHeight);
		}

		public static BitmapDrawable GetSizedBitmapImageToFit(Android.Content.Res.Resources resourcesInstance, Bitmap bitmap, int maxWidth, int maxHeight)
		{
			// The smaller of the two scale factors makes the whole image fit. For example, a
			// 200x100 bitmap in a 50x50 box gives min(0.25, 0.5) = 0.25, so the result is 50x25.
			var ratio = System.Math.Min((float)maxWidth / bitmap.Width, (float)maxHeight / bitmap.Height);
			var width = ratio * bitmap.Width;
			var height = ratio * bitmap.Height;

			// Halves round up, so 24.5 becomes 25 and not 24.
			var resizedWidth = (int)System.Math.Round(width, MidpointRounding.AwayFromZero);
			var resizedHeight = (int)System.Math.Round(height, MidpointRounding.AwayFromZero);

			var newBitmap = Bitmap.CreateScaledBitmap(bitmap, resizedWidth, resizedHeight, true);
			return new BitmapDrawable(resourcesInstance, newBitmap);
		}
		
		public static Drawable GetDrawableForResource(Android.Content.Context currentContext, int resourceId)
		{
			Drawable drawable;
			// Below API level 21 the drawable comes from Resources.GetDrawable. From level 21 on,
			// Context.GetDrawable is used, which applies the context's theme.
			if ((int) Android.OS.Build.VERSION.SdkInt < 21)
				drawable = currentContext.Resources.GetDrawable(resourceId);
			else
				drawable = currentContext.GetDrawable(resourceId);

			return drawable;
		}

		public static int DrawableResourceIdForName(string name)
		{
			// Finds the public static field of that name in the generated Resource.Drawable class.
			// An unknown name makes GetField return null, and the next line then throws.
			var field = typeof(Resource.Drawable).GetField(name);
			return (int) field.GetValue(null);
		}

		public static float DpToPixels(Android.Content.Context context, float valueInDp)
		{
			Android.Util.DisplayMetrics metrics = context.Resources.DisplayMetrics;
			// Multiplies by the display density. For example, 10dp at density 2.0 gives 20 pixels.
			return Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, valueInDp, metrics);
		}
	}
}
