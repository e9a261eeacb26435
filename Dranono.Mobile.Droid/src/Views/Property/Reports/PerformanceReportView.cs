/*
 * Shows the advert performance report and draws its graph with SkiaSharp. OnCreateView hooks the
 * canvas's PaintSurface to a renderer and watches the view model, so a GraphData change
 * invalidates the canvas and repaints it with the new data. OnResume and OnPause change the action
 * bar, status bar colour and toolbar logo for the homepage variants and restore them on leaving.
 * The presenter can also ask this fragment for a per-request attribute that keeps it off the back
 * stack.
 */
using System.ComponentModel;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Environment.Services;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using Dranono.Mobile.Shared.Controls.PerformanceReport;
using SkiaSharp.Views.Android;

namespace Dranono.Mobile.Droid.Views.Property.Reports
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.Property.Reports.PerformanceReport")]
    public class PerformanceReportView : BaseFragment<PerformanceReportViewModel>, IMvxOverridePresentationAttribute
    {
        private SKCanvasView _graphView;

        protected override int FragmentId => Resource.Layout.view_performance_report;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            _graphView = view.FindViewById<SKCanvasView>(Resource.Id.graph_view);
            _graphView.PaintSurface += _graphView_PaintSurface;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            SetupMenu(view);
            return view;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only GraphData changes redraw; Invalidate makes the canvas raise PaintSurface again.
            if (e.PropertyName== nameof(ViewModel.GraphData))
            {
                _graphView.Invalidate();
            }
        }

        /// <summary>
        /// A single renderer instance serves every paint of this fragment.
        /// </summary>
        private readonly AdvertPerformanceGraphRenderer graphRenderer = new AdvertPerformanceGraphRenderer();
        private void _graphView_PaintSurface(object sender, SkiaSharp.Views.Android.SKPaintSurfaceEventArgs e)
        {
            // The canvas size is taken from the sender, so a sender of any other type draws
            // nothing.
            if (!(sender is SKCanvasView view))
            {
                return;
            }

            graphRenderer.Render(e.Surface.Canvas, view.CanvasSize, ViewModel.GraphData);
        }

        protected override int[] GetViewIdsForMasking()
        {
            return new int[]
            {
                Resource.Id.menu_logout
            };
        }

        public override void OnResume()
        {
            base.OnResume();

            // On the homepage with a header, the action bar is hidden and the status bar gets the
            // menu colour. On the homepage without a header, the toolbar logo is shown. Any other
            // page leaves the bars as they are.
            if (ViewModel.IsHomepage && ViewModel.ShowHeaderView)
            {
                HideActionBar();
                SetStatusBarColor(Resource.Color.MenuStatusBarColor);
            }
            else if (ViewModel.IsHomepage && !ViewModel.ShowHeaderView)
            {
                ShowToolbarLogo();
            }
        }

        public override void OnPause()
        {
            // Runs on every pause whichever branch OnResume took, restoring the action bar, the
            // purple status bar and no logo.
            base.OnPause();
            ShowActionBar();
            SetStatusBarColor(Resource.Color.pb_purple_background);
            HideToolbarLogo();
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Example: a request whose PresentationValues hold NavigationMode = NoAddToBackStack
            // is shown in the same content frame without a back stack entry, so Back skips it.
            if (request.PresentationValues != null && request.PresentationValues.ContainsKey("NavigationMode") && request.PresentationValues["NavigationMode"] == "NoAddToBackStack")
            {
                return new MvxFragmentPresentationAttribute
                {
                    AddToBackStack = false,
                    ActivityHostViewModelType = typeof(MainViewModel),
                    FragmentContentId = Resource.Id.content_frame
                };
            }

            // Returning null leaves the class-level attribute in force, which adds the fragment to
            // the back stack.
            return null;
        }
    }
}
