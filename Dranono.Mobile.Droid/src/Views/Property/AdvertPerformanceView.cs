/*
 * Draws an advert performance graph with SkiaSharp and shows a tooltip for the column the user
 * touches. A single graphRenderer paints the canvas on each PaintSurface and also maps a touch's x
 * position to a column through SelectColumn. ShowToolTip then reads the searches, views, viewings
 * and date at the renderer's SelectedColumnIndex from the view model's GraphData. The tooltip is a
 * view tree built in code, added to the outer frame layout at a translated position, with a spacer
 * shown while it is up. Touches on the content, scrolling and the date arrow buttons remove it,
 * and a GraphData change repaints the canvas.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using SkiaSharp.Views.Android;
using Xamarin.Essentials;
using AdvertPerformanceGraphRenderer = Dranono.Mobile.Shared.Controls.PerformanceReport.AdvertPerformanceGraphRenderer;
namespace Dranono.Mobile.Droid.Views.Property
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.property.AdvertPerformanceView")]
    public class AdvertPerformanceView : BaseFragment<AdvertPerformanceViewModel>
    {
        /// <summary>
        /// One renderer for the fragment's life, so the column picked by a touch is still known
        /// when the tooltip reads SelectedColumnIndex.
        /// </summary>
        readonly AdvertPerformanceGraphRenderer graphRenderer = new AdvertPerformanceGraphRenderer();
        SKCanvasView _graphView;
        Context _viewContext;
        LinearLayout _toolTipLayout;
        FrameLayout _advertPerformanceLayout;
        View _graphViewSpace;
        float _deviceDensity;
        /// <summary>
        /// Horizontal offset in density-independent units. Multiplied by _deviceDensity it becomes
        /// pixels.
        /// </summary>
        const float ToolTipOffset = 48f;

        protected override int FragmentId => Resource.Layout.advertperformance_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _graphView = view.FindViewById<SKCanvasView>(Resource.Id.graphview);
            _advertPerformanceLayout = view.FindViewById<FrameLayout>(Resource.Id.fl_advertPerformance);
            var graphContentLayout = view.FindViewById<LinearLayout>(Resource.Id.ll_graphContent);
            _graphViewSpace = view.FindViewById<View>(Resource.Id.v_graphViewSpace);
            var scrollView = view.FindViewById<ScrollView>(Resource.Id.advertPerformance_ScrollView);
            
            // Tooltip views are built with this context. ShowToolTip does nothing while it is
            // null.
            _viewContext = container.Context;

            _deviceDensity = (float)DeviceDisplay.MainDisplayInfo.Density;
            
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            _graphView.PaintSurface += GraphView_PaintSurface;
            _graphView.Touch += GraphViewTouch;
            scrollView.ScrollChange += ScrollChange;
            graphContentLayout.Touch += ContentLayoutTouch;

            view.FindViewById<ImageButton>(Resource.Id.ib_date_backward).Click += MoveDateBackwards;
            view.FindViewById<ImageButton>(Resource.Id.ib_date_forward).Click += MoveDateForwards;
            
            return view;
        }

        void ContentLayoutTouch(object sender, View.TouchEventArgs e)
        {
            HideToolTip();
        }

        void ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            HideToolTip();
        }

        void GraphViewTouch(object sender, View.TouchEventArgs e)
        {
            if (e.Event != null)
            {
                // This only schedules the repaint, which runs after the handler returns, so the
                // redraw comes after SelectColumn has updated the selection.
                _graphView.Invalidate();

                var xPoint = e.Event.GetX();
                // Returns the point to anchor the tooltip at, or no value when the x position
                // selects no column. In that case no new tooltip is shown.
                var plainChartsCoords = graphRenderer.SelectColumn(xPoint, false, ViewModel.GraphData);

                if (plainChartsCoords.HasValue) ShowToolTip(plainChartsCoords.Value.Item1, plainChartsCoords.Value.Item2);
            }
        }

        void ShowToolTip(float pointX, float pointY)
        {
            if (_viewContext != null)
            {
                // Removing any current tooltip first keeps at most one on screen.
                HideToolTip();

                var selectedColumnIndex = graphRenderer.SelectedColumnIndex;
                // The four GraphData lists are read at the same index, so each needs an entry for
                // every column the renderer can select.
                var searchesCount = ViewModel.GraphData.SearchesLine[selectedColumnIndex].Value;
                var viewsCount = ViewModel.GraphData.ViewsLine[selectedColumnIndex].Value;
                var viewingsCount = ViewModel.GraphData.ViewingsLine[selectedColumnIndex].Value;
                var date = ViewModel.GraphData.XAxisPoints[selectedColumnIndex].Date;
                var offsetUnder = 16;

                _toolTipLayout = CreateToolTip(_viewContext, date, searchesCount, viewsCount, viewingsCount);
                // Example: with density 2 and a touch point of (300, 200), the tooltip lands at x
                // = 300 − 48 × 2 = 204 and y = 200 − (48 + 16) = 136. The vertical offset is not
                // scaled by density.
                _toolTipLayout.TranslationX = pointX - ToolTipOffset * _deviceDensity;
                _toolTipLayout.TranslationY = pointY - (ToolTipOffset + offsetUnder);

                // The spacer gets a fixed height of 120 pixels and is shown while the tooltip is
                // up. HideToolTip collapses it with Gone.
                var spaceParams = _graphViewSpace.LayoutParameters;
                spaceParams.Height = 120;
                _graphViewSpace.LayoutParameters = spaceParams;
                _graphViewSpace.Visibility = ViewStates.Visible;

                _advertPerformanceLayout.AddView(_toolTipLayout);
            }
        }

        void HideToolTip()
        {
            _advertPerformanceLayout.RemoveView(_toolTipLayout);
            _graphViewSpace.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Builds a vertical wrapper holding a padded box with the bold date and three count lines
        /// in white 14 sp text, followed by a pointer shape centred under the box.
        /// </summary>
        LinearLayout CreateToolTip(Context context, DateTime date, int searchesCount, int viewsCount, int viewingsCount)
        {
            var wrapperLayout = new LinearLayout(context)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                    LinearLayout.LayoutParams.WrapContent)
            };

            var tipLayout = new LinearLayout(context);
            tipLayout.Orientation = Orientation.Vertical;
            var layoutParam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                LinearLayout.LayoutParams.WrapContent);
            tipLayout.LayoutParameters = layoutParam;
            // The colour resource is read as a string and parsed as colour text.
            tipLayout.SetBackgroundColor(Color.ParseColor(context.Resources.GetString(Resource.Color.colorTooltip)));
            tipLayout.SetPadding(20, 20, 20, 20);

            var formatter = new Core.Common.Formatters.DateFormatter();

            var dateTextView = new TextView(context);
            dateTextView.TextSize = 14;
            dateTextView.SetTextColor(Color.White);
            dateTextView.SetTypeface(dateTextView.Typeface, TypefaceStyle.Bold);
            dateTextView.Text = formatter.ToString(date, Services.Common.Enums.DateTimeFormat.Day_Date_Month);
            tipLayout.AddView(dateTextView);

            var searchesTextView = new TextView(context);
            searchesTextView.TextSize = 14;
            searchesTextView.SetTextColor(Color.White);
            searchesTextView.Text = $"{searchesCount} searches";
            tipLayout.AddView(searchesTextView);

            var viewsTextView = new TextView(context);
            viewsTextView.TextSize = 14;
            viewsTextView.SetTextColor(Color.White);
            viewsTextView.Text = $"{viewsCount} advert views";
            tipLayout.AddView(viewsTextView);

            var bookedTextView = new TextView(context);
            bookedTextView.TextSize = 14;
            bookedTextView.SetTextColor(Color.White);
            bookedTextView.Text = $"{viewingsCount} booked viewings";
            tipLayout.AddView(bookedTextView);

            wrapperLayout.AddView(tipLayout);

            var pointLayout = new LinearLayout(context);
            var triangleLayoutParam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            triangleLayoutParam.Weight = 1f;
            triangleLayoutParam.Gravity = GravityFlags.CenterHorizontal;
            pointLayout.LayoutParameters = triangleLayoutParam;
            pointLayout.SetBackgroundResource(Resource.Drawable.point_rectangle);
            wrapperLayout.AddView(pointLayout);

            return wrapperLayout;
        }

        /// <summary>
        /// Both date arrows remove the tooltip before running their view model command.
        /// </summary>
        void MoveDateBackwards(object sender, EventArgs e)
        {
            HideToolTip();
            ViewModel.MoveDateBackwardsCommand.Execute();
        }

        void MoveDateForwards(object sender, EventArgs e)
        {
            HideToolTip();
            ViewModel.MoveDateForwardsCommand.Execute();
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.GraphData))
            {
                _graphView.Invalidate();
            }
        }

        void GraphView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // Ignores senders that are not canvas views. CanvasSize gives the renderer the drawing
            // surface size in pixels.
            if (!(sender is SKCanvasView canvasView))
            {
                return;
            }

            graphRenderer.Render(e.Surface.Canvas, canvasView.CanvasSize, ViewModel.GraphData);
        }
    }
}
