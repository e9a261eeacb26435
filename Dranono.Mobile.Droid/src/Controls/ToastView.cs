/*
 * An in-layout toast banner: a RelativeLayout that inflates a message, an icon and an optional
 * close button, configured from XML attributes. Setting ShowToast shows or hides the banner. With
 * a positive duration attribute it hides itself after that many milliseconds; otherwise it stays
 * until ShowToast is set false or the close button is tapped. PropertyChanged is raised for
 * ShowToast only after showing.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Dranono.Mobile.Droid.Controls
{
    public class ToastView : RelativeLayout, INotifyPropertyChanged
    {
        private TextView _textView;
        private ImageView _iconImage;
        private ImageButton _imageButton;
        private View _toastView;
        /// <summary>
        /// Duration is in milliseconds; 0, the default, means no automatic hiding.
        /// </summary>
        private int _duration;
        private bool _showToast;

        public ToastView(Context context) : base(context)
        {
            Initialize(context);
        }

        public ToastView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
            ApplyStyledAttributes(context, attrs);
        }

        public ToastView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize(Context context)
        {
            LayoutInflater inflater = LayoutInflater.From(context);

            // Inflating with this view as root attaches the layout and returns the root, so
            // _toastView is this control and hiding it hides the whole banner.
            _toastView = inflater.Inflate(Resource.Layout.main_view_toast, this);

            _textView = _toastView.FindViewById<TextView>(Resource.Id.toast_text_message);
            _iconImage = _toastView.FindViewById<ImageView>(Resource.Id.toast_icon_image);
            _imageButton = _toastView.FindViewById<ImageButton>(Resource.Id.toast_image_button);
            _imageButton.Click += ImageButtonClick;
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ToastView, 0,
                0);
            var text = styledAttributes.GetString(Resource.Styleable.ToastView_toast_message);
            _textView.Text = text;

            // The attribute defaults to false, so the close button is hidden and disabled unless
            // it is set to true. Invisible keeps its space in the layout.
            var closeButtonVisible = styledAttributes.GetBoolean(Resource.Styleable.ToastView_toast_close_button_visible, false);
            if (!closeButtonVisible)
            {
                _imageButton.Visibility = ViewStates.Invisible;
                _imageButton.Enabled = false;
            }

            // Only a positive resource id replaces the icon; without the attribute the layout's
            // icon stays.
            var image = styledAttributes.GetResourceId(Resource.Styleable.ToastView_toast_icon, -1);
            if (image > 0)
            {
                _iconImage.SetImageResource(image);
            }

            _duration = styledAttributes.GetInteger(Resource.Styleable.ToastView_toast_duration, 0);
        }

        private void HideToastView()
        {
            _toastView.Visibility = ViewStates.Gone;
        }

        private void ShowToastView()
        {
            if (_duration > 0)
            {
                _toastView.Visibility = ViewStates.Visible;
                // The runnable sets the view to Gone after the delay; for example, a duration of
                // 3000 hides the toast 3 seconds after it is shown.
                _toastView.PostDelayed(new Runnable(() => { _toastView.Visibility = ViewStates.Gone; }),
                    _duration);

                // The flag is reset to false at once for a timed toast, so ShowToast reads false
                // while the toast is still on screen.
                _showToast = false;
            }
            else
            {
                _toastView.Visibility = ViewStates.Visible;

                _showToast = true;
            }

            // Listeners reading ShowToast after this event see false for a timed toast and true
            // for a persistent one. Hiding does not raise the event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowToast)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowToast
        {
            get => _showToast;
            set
            {
                // The value is stored first, but ShowToastView may overwrite it when a duration is
                // set.
                _showToast = value;

                if (value)
                    ShowToastView();
                else
                    HideToastView();
            }
        }

        private void ImageButtonClick(object sender, EventArgs e)
        {
            // Only visibility changes here; _showToast is left as it was and no PropertyChanged is
            // raised.
            HideToastView();
        }
    }
}
