/*
 * Shows an avatar made of a tinted background image with either a text label or a group icon on
 * top of it. The constructor inflates the layout into this view, looks up the three children and
 * then applies the XML attributes. That order matters because the attributes are written straight
 * into those children. After construction, Text and IsGroupChat update the children directly.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.Util;

namespace Dranono.Mobile.Droid.Controls
{
    public class AvatarView : RelativeLayout 
    {
        private ImageView _backgroundView;
        private ImageView _groupChatIconView;
        private TextView _textView;

        private string _text;
        private bool _isGroupChat;

        public AvatarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = InflateView(context);

            FindViews(view);
            ApplyStyledAttributes(context, attrs);
        }

        private View InflateView(Context context)
        {
            var inflater = LayoutInflater.From(context);
            return inflater.Inflate(Resource.Layout.view_messages_initials, this);
        }

        private void FindViews(View view)
        {
            _backgroundView = view.FindViewById<ImageView>(Resource.Id.chat_initials_background);
            _groupChatIconView = view.FindViewById<ImageView>(Resource.Id.chat_initials_group_icon);
            _textView = view.FindViewById<TextView>(Resource.Id.chat_initials_text);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            // When the attributes are absent, the background tint falls back to the first-thread
            // colour resource and the letter colour falls back to white. A missing text attribute
            // leaves the label empty.
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.AvatarView, 0, 0);

            var typedArrayColor = typedArray.GetColor(Resource.Styleable.AvatarView_color, ContextCompat.GetColor(context, Resource.Color.view_messages_first_thread_color));
            _backgroundView.SetColorFilter(typedArrayColor);

            var typedArrayText = typedArray.GetString(Resource.Styleable.AvatarView_text);
            _textView.Text = typedArrayText;

            var typedArrayLetterColor = typedArray.GetColor(Resource.Styleable.AvatarView_letterColor, Color.White.ToArgb());
            _textView.SetTextColor(typedArrayLetterColor);
        }

        /// <summary>
        /// The getter returns only what was assigned through this property. Text set by the XML
        /// attribute goes straight to the label and is not reflected here, so the getter stays null
        /// until this setter is used.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                _textView.Text = _text;
            }
        }

        public bool IsGroupChat
        {
            get
            {
                return this._isGroupChat;
            }
            set
            {
                this._isGroupChat = value;
                // The label and the group icon are mutually exclusive: true hides the label and
                // shows the icon, and false does the reverse.
                _textView.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
                _groupChatIconView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
