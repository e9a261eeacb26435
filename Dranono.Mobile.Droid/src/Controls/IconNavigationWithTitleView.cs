/*
 * Builds a reusable row from the control_icon_navigation_with_title layout that shows an icon, a
 * title and optional separator lines above and below. Both constructors first inflate the layout
 * and cache its child views. Only the XML constructor then reads styled attributes, so the icon,
 * title and separator flags come from markup there and must be set in code otherwise. Each
 * separator property keeps its flag and the matching view's visibility in step.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Droid;

namespace Dranono.Mobile.Droid.Controls
{
    public class IconNavigationWithTitleView : LinearLayout
    {
        private ImageView _iconImageView;
        private TextView _titleTextView;
        private View _topLineSeparatorView;
        private View _bottomLineSeparatorView;
        /// <summary>
        /// Both flags stay false until the matching property is set, and the code-only constructor
        /// never sets them.
        /// </summary>
        private bool _topLineSeparatorIsVisible;
        private bool _bottomLineSeparatorIsVisible;

        public bool TopLineSeparatorIsVisible
        {
            get => _topLineSeparatorIsVisible;
            set
            {
                _topLineSeparatorIsVisible = value;
                // Gone rather than Invisible, so a hidden separator takes no space in the row.
                _topLineSeparatorView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool BottomLineSeparatorIsVisible
        {
            get => _bottomLineSeparatorIsVisible;
            set
            {
                _bottomLineSeparatorIsVisible = value;
                _bottomLineSeparatorView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public IconNavigationWithTitleView(Context context) : base(context)
        {
            Initialize();
        }

        public IconNavigationWithTitleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            // Must come after Initialize, because ApplyStyledAttributes writes into the views that
            // Initialize looks up.
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.control_icon_navigation_with_title, this);

            _iconImageView = view.FindViewById<ImageView>(Resource.Id.IconNavigationIcon);
            _titleTextView = view.FindViewById<TextView>(Resource.Id.LpeDetailsCardTitle);
            _topLineSeparatorView = view.FindViewById<View>(Resource.Id.TopBar);
            _bottomLineSeparatorView = view.FindViewById<View>(Resource.Id.BottomBar);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            // The default style attribute and resource are both 0, so only values from the XML
            // attributes and the theme are read.
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.IconNavigationWithTitleView, 0, 0);

            // An omitted icon attribute yields 0, and that value is passed straight to the image
            // view.
            var drawableResId = typedArray.GetResourceId(Resource.Styleable.IconNavigationWithTitleView_icon, 0);
            _iconImageView.SetImageResource(drawableResId);

            var titleText = typedArray.GetString(Resource.Styleable.IconNavigationWithTitleView_titleText);
            _titleTextView.Text = titleText;

            // An omitted flag falls back to true, so both separators show unless the XML turns
            // them off.
            var topLineSeparatorIsVisible = typedArray.GetBoolean(Resource.Styleable.IconNavigationWithTitleView_topLineSeparatorIsVisible, true);
            TopLineSeparatorIsVisible = topLineSeparatorIsVisible;

            var bottomLineSeparatorIsVisible = typedArray.GetBoolean(Resource.Styleable.IconNavigationWithTitleView_bottomLineSeparatorIsVisible, true);
            BottomLineSeparatorIsVisible = bottomLineSeparatorIsVisible;
        }
    }
}
