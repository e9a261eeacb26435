/*
 * Wraps the control_large_avatar layout, a single text view that shows initials, and exposes that
 * text as Text. Only the XML constructor applies the initialText attribute. Views built in code
 * keep the layout's text until Text is set.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
    public class LargeAvatarView : LinearLayout
    {
        private TextView _initialsTextView;

        public string Text
        {
            get => _initialsTextView.Text;
            set { _initialsTextView.Text = value; }
        }

        public LargeAvatarView(Context context) : base(context)
        {
            Initialize();
        }

        public LargeAvatarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            // Runs after Initialize so _initialsTextView has already been found before the
            // attribute value is written to it.
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.control_large_avatar, this);

            _initialsTextView = view.FindViewById<TextView>(Resource.Id.LargeAvatarLetterView);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.LargeAvatarView, 0, 0);

            var initialsText = typedArray.GetString(Resource.Styleable.LargeAvatarView_initialText);
            _initialsTextView.Text = initialsText;
        }
    }
}
