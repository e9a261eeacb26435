/*
 * Draws the colour key for the advert performance chart: it inflates a layout with three Skia
 * canvases and paints one key line on each for searches, views and viewings. Each canvas redraws
 * through its PaintSurface event, which hands RenderLine that line's paint.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Dranono.Mobile.Shared.Controls.PerformanceReport;
using SkiaSharp.Views.Android;

namespace Dranono.Mobile.Droid.Controls
{
    public class AdvertPerformanceKeyView : LinearLayout
    {
        /// <summary>
        /// One paint provider and one renderer serve all three key lines; only the paint passed in
        /// differs.
        /// </summary>
        private readonly PaintProvider _paintProvider = new();
        private readonly KeyLineRenderer _keyLineRenderer = new();

        public AdvertPerformanceKeyView(Context context) : base(context)
        {
            Initialize();
        }

        public AdvertPerformanceKeyView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public AdvertPerformanceKeyView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            Orientation = Orientation.Horizontal;

            // Inflating with this as the root attaches the layout's children to this view, so the
            // FindViewById calls below search them.
            var view = Inflate(Context, Resource.Layout.advert_performance_key_view, this);

            var searchesLine = view.FindViewById<SKCanvasView>(Resource.Id.searches_line);
            searchesLine.PaintSurface += (sender, e) => RenderLine(sender, e, _paintProvider.SearchesPaint);

            var viewsLine = view.FindViewById<SKCanvasView>(Resource.Id.views_line);
            viewsLine.PaintSurface += (sender, e) => RenderLine(sender, e, _paintProvider.ViewsPaint);

            var viewingsLine = view.FindViewById<SKCanvasView>(Resource.Id.viewings_line);
            viewingsLine.PaintSurface += (sender, e) => RenderLine(sender, e, _paintProvider.ViewingsPaint);
        }

        private void RenderLine(object sender, SKPaintSurfaceEventArgs e, SkiaSharp.SKPaint paint)
        {
            // Only an SKCanvasView sender can supply the canvas size, so any other sender draws
            // nothing.
            if (sender is not SKCanvasView canvasView) return;

            _keyLineRenderer.Render(e.Surface.Canvas, canvasView.CanvasSize, paint);
        }
    }
}
