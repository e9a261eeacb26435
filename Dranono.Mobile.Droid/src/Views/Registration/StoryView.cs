/*
 * Plays the onboarding "stories" full screen. A SkiaSharp canvas draws the progress bar, and a
 * touch listener turns taps and swipes into view-model commands. When StoryProgress changes, the
 * canvas is invalidated; its PaintSurface handler then passes the current progress to
 * StoryProgressRenderer. While a finger is down the story is paused, and it resumes on release.
 * The action bar and immersive mode are toggled in OnResume and OnPause, as in the onboarding
 * view.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;
using Dranono.Mobile.Shared;
using SkiaSharp.Views.Android;
using System;
using System.ComponentModel;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.infrastructure.StoryView")]
    public class StoryView : BaseFragment<StoryViewModel>
    {
        /// <summary>
        /// One renderer instance is kept for the life of the fragment and reused on every repaint.
        /// </summary>
        private readonly StoryProgressRenderer _storyProgressRenderer = new StoryProgressRenderer();
        private SKCanvasView _progressView;

        protected override int FragmentId => Resource.Layout.story_view;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            Android.Views.View view = base.OnCreateView(inflater, container, savedInstanceState);

            SetupProgressView(view);
            SetupGestures(view);

            // This subscription drives the progress redraws: each StoryProgress change leads to a
            // PaintSurface call.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            return view;
        }

        private void SetupProgressView(Android.Views.View view)
        {
            _progressView = view.FindViewById<SKCanvasView>(Resource.Id.svStoryProgress);
            _progressView.PaintSurface += ProgressView_PaintSurface;
        }

        private void SetupGestures(Android.Views.View view)
        {
            view.SetOnTouchListener(new StoryTouchListener(this.ViewModel));
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.StoryProgress))
            {
                // Invalidate only schedules a redraw. The drawing itself happens in
                // ProgressView_PaintSurface.
                _progressView.Invalidate();
            }
        }

        private void ProgressView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            if (!(sender is SKCanvasView canvasView))
            {
                return;
            }

            // The canvas size is read at draw time, so the bar follows layout changes.
            _storyProgressRenderer.Render(e.Surface.Canvas, canvasView.CanvasSize, ViewModel.StoryProgress);
        }

        public override void OnResume()
        {
            base.OnResume();

            HideActionBar();
            SetImmersiveMode(true);
        }

        public override void OnPause()
        {
            base.OnPause();

            ShowActionBar();
            SetImmersiveMode(false);
        }

        /// <summary>
        /// The listener extends Java.Lang.Object because Android calls it as a Java listener. It
        /// keeps the start point and start time of the current touch between the Down and Up
        /// events.
        /// </summary>
        private sealed class StoryTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
        {
            private readonly StoryViewModel _viewModel;
            /// <summary>
            /// A tap must end within a quarter of a second and move no more than 5 pixels on each
            /// axis. A swipe needs more than 100 pixels of horizontal movement.
            /// </summary>
            private const float TapMaxDurationInSeconds = 0.25f;
            private const int TapMaximumMovement = 5;
            private const int SwipeMinimumMovement = 100;

            private float _touchStartX;
            private float _touchStartY;
            private DateTime _touchStartTime = DateTime.MinValue;

            public StoryTouchListener(StoryViewModel viewModel)
            {
                this._viewModel = viewModel;
            }

            public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent e)
            {
                if (e.Action == MotionEventActions.Down)
                {
                    this._touchStartTime = DateTime.Now;
                    this._touchStartX = e.GetX();
                    this._touchStartY = e.GetY();

                    // Returning true on Down lets the Up event reach this listener. The story
                    // stays paused until that Up event.
                    this._viewModel.PauseCommand.Execute();
                    return true;
                }

                if (e.Action == MotionEventActions.Up)
                {
                    float deltaX = this._touchStartX - e.GetX();
                    float deltaY = this._touchStartY - e.GetY();
                    var timeSinceTouch = DateTime.Now - this._touchStartTime;

                    // deltaX is the start X minus the end X. For example, from 300 to 150 gives
                    // 150, a swipe to the left that moves to the next story. From 150 to 300 gives
                    // −150, which moves to the previous story.
                    if (Math.Abs(deltaX) > SwipeMinimumMovement)
                    {
                        if (deltaX < 0)
                        {
                            this._viewModel.PreviousStoryCommand.Execute();
                        }
                        else
                        {
                            this._viewModel.NextStoryCommand.Execute();
                        }
                    }

                    // A tap and a swipe cannot both match, because a swipe needs more than 100
                    // pixels of movement and a tap allows at most 5.
                    if (timeSinceTouch <= TimeSpan.FromSeconds(TapMaxDurationInSeconds)
                        && Math.Abs(deltaX) <= TapMaximumMovement
                        && Math.Abs(deltaY) <= TapMaximumMovement)
                    {
                        // A tap on the left half goes back a page. For example, on a
                        // 1080-pixel-wide view, x = 400 is below 540, so PreviousPageCommand runs.
                        if (e.GetX() < v.Width / 2)
                        {
                            this._viewModel.PreviousPageCommand.Execute();
                        }
                        else
                        {
                            this._viewModel.NextPageCommand.Execute();
                        }
                    }

                    // The story resumes after every release, whether the gesture was a swipe, a
                    // tap or neither.
                    this._viewModel.ResumeCommand.Execute();

                    return true;
                }

                // Other actions, such as moves, are not handled here.
                return false;
            }
        }
    }
}
