/*
 * Shows a floor plan image that can be pinch-zoomed from 1x to 10x and dragged while zoomed. The
 * fragment attaches a ScaleGestureListener to its root view. Every touch first goes to the
 * listener's ScaleGestureDetector, whose OnScale sets the image scale and recomputes the drag
 * limits. It then goes to TrackMotionEvent, which follows one active pointer and translates the
 * image within those limits. The image size is captured lazily on touch because the view has no
 * size until it has been laid out.
 */
using System;
using Android.Content;
using Android.Views;
using FFImageLoading.Cross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.PropertyDetails
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.PropertyDetails.FloorPlanView")]
    public class FloorPlanView : BaseFragment<FloorPlanViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_floorPlan;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle("Floor Plan");

            MvxCachedImageView imageView = view.FindViewById<MvxCachedImageView>(Resource.Id.pbFloorPlanImage);
            // Touches are taken on the whole fragment view, while scaling and translation are
            // applied to the image view.
            ScaleGestureListener listener = new ScaleGestureListener(Context, imageView);
            view.SetOnTouchListener(listener);

            return view;
        }

    }

    public class ScaleGestureListener : Android.Views.ScaleGestureDetector.SimpleOnScaleGestureListener, Android.Views.View.IOnTouchListener
    {
        private readonly Android.Views.ScaleGestureDetector _scaleGestureDetector;
        private readonly Android.Views.View _view;

        /// <summary>
        /// Accumulated zoom, kept between 1 and _maxScaleFactor.
        /// </summary>
        float _scaleFactor = 1.0f;
        const float _maxScaleFactor = 10.0f;
        private static readonly int InvalidPointerId = -1;

        readonly int _screenWidth;
        readonly int _screenHeight;

        int _imageWidth;
        int _imageHeight;

        /// <summary>
        /// Last pointer position, used to turn each Move into a delta.
        /// </summary>
        private float _lastTouchX;
        private float _lastTouchY;
        /// <summary>
        /// Accumulated translation of the image, clamped to the min/max limits below.
        /// </summary>
        private float _posX;
        private float _posY;

        /// <summary>
        /// Pointer whose movement drives dragging; -1 while no finger is down.
        /// </summary>
        int _activePointerId = InvalidPointerId;

        /// <summary>
        /// Drag limits per axis; all zero means the image cannot be dragged.
        /// </summary>
        private float _minScalePosX;
        private float _maxScalePosX;

        private float _minScalePosY; 
        private float _maxScalePosY;

      public ScaleGestureListener(Context context, Android.Views.View view)
        {
            _scaleGestureDetector = new Android.Views.ScaleGestureDetector(context, this);
            _view = view;

            var displayMetrics = context.Resources.DisplayMetrics;
            _screenWidth = displayMetrics.WidthPixels;
            _screenHeight = displayMetrics.HeightPixels;
        }

        public override bool OnScale(Android.Views.ScaleGestureDetector detector)
        {
            // Example: at 9.5 a detector factor of 1.2 gives 11.4, capped to 10. At 1.0 a factor
            // of 0.8 gives 0.8, raised to 1 with the limits reset.
            _scaleFactor *= detector.ScaleFactor;
            if (_scaleFactor > _maxScaleFactor)
            {
                _scaleFactor = _maxScaleFactor;
            }
            if(_scaleFactor < 1.0f)
            {
                _scaleFactor = 1.0f;
                InitializeConstraints();
            }

            _view.ScaleX = _scaleFactor;
            _view.ScaleY = _scaleFactor;

            // At 1x movementScale is zero, so the recomputed limits are zero as well.
            CalculateConstraints(_scaleFactor);

            return true;
        }

        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            // Sizes are read while the stored height is zero; the limits are zeroed only when both
            // height and width were unset.
            if (this.InitilizeSizes())
            {
                InitializeConstraints();
            }

            // The scale detector sees every event first, so IsInProgress is current when a Move is
            // handled.
            _scaleGestureDetector.OnTouchEvent(e);

            // Masking drops the pointer index bits so secondary-finger events compare equal to
            // PointerUp.
            var action = e.Action & MotionEventActions.Mask;
            
            this.TrackMotionEvent(e, action);
            return true;
        }

        private void TrackMotionEvent(MotionEvent e, MotionEventActions action)
        {
            switch (action)
            {
                case MotionEventActions.Down:
                    // The first finger down becomes the active pointer.
                    _activePointerId = e.GetPointerId(0);
                    _lastTouchX = e.GetX();
                    _lastTouchY = e.GetY();
                    break;
                case MotionEventActions.Move:
                    var moveEventPointer = e.FindPointerIndex(_activePointerId);
                    StopMovementWhenReachingTheEdge(e, moveEventPointer);
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    _activePointerId = InvalidPointerId;
                    break;
                case MotionEventActions.PointerUp:
                    // Extracts which pointer went up, for example index 1 when the second finger
                    // is lifted.
                    int pointerIndex = ((int)(e.Action & MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift);
                    if (e.GetPointerId(pointerIndex) == _activePointerId)
                    {
                        // If the active finger lifts, the other of the first two pointers takes
                        // over and its position becomes the new reference, so the image does not
                        // jump.
                        int newPointerIndex = pointerIndex == 0 ? 1 : 0;
                        _lastTouchX = e.GetX(newPointerIndex);
                        _lastTouchY = e.GetY(newPointerIndex);
                        _activePointerId = e.GetPointerId(newPointerIndex);
                    }

                    break;
            }
        }

        private void StopMovementWhenReachingTheEdge(MotionEvent e, int pointerIndex)
        {

            float x = e.GetX(pointerIndex);
            float y = e.GetY(pointerIndex);

            // During a pinch no translation is applied.
            if (!_scaleGestureDetector.IsInProgress)
            {
                float translateX = x - _lastTouchX;
                float translateY = y - _lastTouchY;

                _posX += translateX;
                _posY += translateY;


                // Each axis is clamped separately against its own limits.
                if (_posX < _minScalePosX)
                {
                    _posX = _minScalePosX;
                }

                if (_posX > _maxScalePosX)
                {
                    _posX = _maxScalePosX;
                }

                if (_posY < _minScalePosY)
                {
                    _posY = _minScalePosY;
                }

                if (_posY > _maxScalePosY)
                {
                    _posY = _maxScalePosY;
                }

                _view.TranslationX = _posX;
                _view.TranslationY = _posY;

            }

            // The reference is updated even during a pinch, so dragging resumes from the finger's
            // current position.
            _lastTouchX = x;
            _lastTouchY = y;
        }

        private void CalculateConstraints(float _scaleFactor)
        {
            // Maps zoom 1..10 onto 0..1, so the allowed drag grows linearly with zoom.
            float movementScale = (_scaleFactor - 1) / (_maxScaleFactor - 1);

            //limit the X drag to +-4.5 times the width of the screen
            float deltaX = (float)(_screenWidth * 4.5);

            // Example: with a 1080 px screen and a 1080 px image at 5.5x, the width is 5940 >
            // 1080, deltaX 4860 times 0.5 gives a range of ±2430. At 1x no horizontal drag is
            // allowed.
            if (_imageWidth * _scaleFactor > _screenWidth)
            {
                float currentWidth = deltaX * movementScale;
                _minScalePosX = currentWidth * -1;
                _maxScalePosX = currentWidth;
            }
            else
            {
                _minScalePosX = 0;
                _maxScalePosX = 0;
            }

            //Calculate the Y constraints:
            // 1.Calculate the bottom part that is not actually visible in the scaled images
            float screenHalfWindow = _imageHeight / 2f;
            // Example with a 2000 px screen and a 1000 px image: the half window is 500, and
            // (2000-500)/2000 = 0.75 floors to 0.7.
            float screenHalfFilling = (_screenHeight - screenHalfWindow) / _screenHeight;
            screenHalfFilling = (float)Math.Floor(screenHalfFilling * _maxScaleFactor);
            screenHalfFilling /= _maxScaleFactor;

            //2.Find out what applies with images larger than 10 times the height of the screen
            //   and becomes unviewable at the bottom
            float currentFullImageHeightScaled = _imageHeight * _maxScaleFactor;
            float pointOfUnviewableImage = _screenHeight + _imageHeight;
            // Continuing: 1000*10/(2000+1000)*10 = 33.3, ceiling 34, divided by 10 is 3.4, minus
            // 0.7/2 gives 3.05, so deltaY is 3050.
            float offsetOfUnviewableImage = (float)Math.Ceiling(currentFullImageHeightScaled / pointOfUnviewableImage * _maxScaleFactor) / _maxScaleFactor - screenHalfFilling / 2;

            //3.Limit dragging based on the original image height
            float deltaY = _imageHeight * offsetOfUnviewableImage;


            // At 5.5x the 1000 px image is 5500 px tall, over 2000, and movementScale is 0.5, so Y
            // is limited to ±1525.
            if (_imageHeight * _scaleFactor > _screenHeight)
            {
                float currentHeight = deltaY * movementScale;
                _minScalePosY = currentHeight * -1;
                _maxScalePosY = currentHeight;
            }
            else
            {
                _minScalePosY = 0;
                _maxScalePosY = 0;
            }
        }

        private bool InitilizeSizes()
        {
            // A zero field means not yet measured; the view reports zero until laid out, so this
            // check repeats on later touches.
            bool heightUnset = this._imageHeight == 0;
            bool widthUnset = this._imageWidth == 0;

            if (heightUnset)
            {
                // The view is read as an ImageView to get its laid-out size.
                this._imageHeight = (_view as Android.Widget.ImageView).Height;
            }
                

            if (heightUnset)
            {
                this._imageWidth = (_view as Android.Widget.ImageView).Width;
            }
               
            return heightUnset && widthUnset;
        }

        /// <summary>
        /// Zero limits pin the image in place.
        /// </summary>
        private void InitializeConstraints()
        {
            this._minScalePosX = 0;
            this._maxScalePosX = 0;
            this._minScalePosY = 0;
            this._maxScalePosY = 0;
        }


    }
}
