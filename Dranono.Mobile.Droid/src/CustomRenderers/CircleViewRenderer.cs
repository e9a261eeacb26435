/*
 * Clips a BoxView to a rounded rectangle whose corner radius is CircleView.CircleRadius in dp.
 * OnElementChanged converts the radius to pixels and OnSizeChanged builds the clip path from the
 * current size. Draw clips the canvas to that path before the base drawing runs. Until the first
 * size change there is no path, and drawing is unclipped. A radius of half the side turns a square
 * into a circle.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using XRect = Android.Graphics.Rect;
using Dranono.Mobile.Shared.Controls;
using XBoxView = Xamarin.Forms.BoxView;
using XBoxRenderer = Xamarin.Forms.Platform.Android.BoxRenderer;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class CircleViewRenderer : XBoxRenderer
    {
        private float _circleRadius;
        private RectF _bounds;
        private Path _path;

        public CircleViewRenderer(Context context) : base(context)
        {
        }

        public static void Initialize()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XBoxView> e)
        {
            base.OnElementChanged(e);

            if (Element == null)
                return;

            var circleView = (CircleView)Element;
            // Converts dp to pixels with the display density, so 20 dp at density 3 is 60 px. The
            // radius is stored before any size is known.
            _circleRadius = Android.Util
                .TypedValue
                .ApplyDimension(global::Android.Util.ComplexUnitType.Dip, circleView.CircleRadius,
                    Context.Resources.DisplayMetrics);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // Bounds are replaced when either the width or the height changes.
            if (w != oldw || h != oldh)
            {
                _bounds = new RectF(0, 0, w, h);
            }

            // The path is rebuilt on every size change and uses the same radius for the x and y
            // corners.
            var borderPath = new Path();
            borderPath.Reset();
            borderPath.AddRoundRect(_bounds, _circleRadius, _circleRadius, Path.Direction.Cw);
            borderPath.Close();

            _path = borderPath;
        }

        public override void Draw(Canvas canvas)
        {
            // Save and Restore limit the clip to this draw pass so it does not leak into later
            // drawing on the shared canvas.
            canvas.Save();
            if (_path != null)
                canvas.ClipPath(_path);
            base.Draw(canvas);
            canvas.Restore();
        }

    }
}
