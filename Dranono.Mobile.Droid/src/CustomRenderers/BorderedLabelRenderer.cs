/*
 * For a BorderedLabel, replaces the native label's background with a rectangular GradientDrawable.
 * It is filled with the element's BackgroundColor and given a stroke and rounded corners, with
 * both sizes converted from dp to pixels. Other labels keep the standard LabelRenderer look. The
 * border values are read only in OnElementChanged.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Dranono.Mobile.Shared.Common.Controls;
using System;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class BorderedLabelRenderer : LabelRenderer
    {
        private GradientDrawable _gradientBackground;

        public BorderedLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            if (Element is BorderedLabel tableSectionHeader)
            {
                _gradientBackground = new GradientDrawable();
                _gradientBackground.SetShape(ShapeType.Rectangle);
                _gradientBackground.SetColor(tableSectionHeader.BackgroundColor.ToAndroid());

                float borderWidth = Convert.ToSingle(tableSectionHeader.BorderWidth);
                float borderWidthInPixels = DrawableUtils.DpToPixels(Context, borderWidth);
                // SetStroke takes whole pixels, so the converted width is rounded. For example,
                // 1.5 dp at density 2 gives 3 px.
                _gradientBackground.SetStroke(Convert.ToInt32(borderWidthInPixels), tableSectionHeader.BorderColor.ToAndroid());

                float radius = Convert.ToSingle(tableSectionHeader.CornerRadius);
                float radiusPixels = DrawableUtils.DpToPixels(Context, radius);
                _gradientBackground.SetCornerRadius(radiusPixels);

                Control.SetBackground(_gradientBackground);
            }
        }
    }
}
