/*
 * A clickable LinearLayout that shows an icon and a title from an inflated layout, runs an
 * optional ICommand on each tap and then plays a short fade-in flash. Both constructors call
 * Initialise first, which fills the child view fields. ApplyStyledAttributes runs only in the XML
 * constructor and relies on those fields already being set.
 */
using System.Windows.Input;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{

    public class IconButton : LinearLayout
    {
        ImageView _buttonIcon;
        TextView _buttonTitle;

        /// <summary>
        /// One animation instance is built once and reused on every tap.
        /// </summary>
        AlphaAnimation _flashAnimation;

        public ICommand TapCommand { get; set; }

        public IconButton(Context context)
            : base(context)
        {
            Initialise();
        }

        public IconButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialise();

            ApplyStyledAttributes(context, attrs);
        }

        protected void Initialise()
        {
            var view = Inflate(Context, Resource.Layout.main_view_iconbutton, this);
            _buttonIcon = view.FindViewById<ImageView>(Resource.Id.iconbutton_icon);
            _buttonTitle = view.FindViewById<TextView>(Resource.Id.iconbutton_title);

            // Alpha goes from fully transparent to opaque over 500 ms at a constant rate, so the
            // button fades back in after each tap.
            _flashAnimation = new AlphaAnimation(0.0f, 1.0f)
            {
                Duration = 500,
                Interpolator = new LinearInterpolator()
            };

            Clickable = true;
            Click += ViewClick;
        }

        void ViewClick(object sender, System.EventArgs e)
        {
            // The command runs only if one is set. The sender passed to it is this view, because
            // the handler is attached to its own Click event.
            TapCommand?.Execute(sender);

            StartAnimation(_flashAnimation);
        }

        protected virtual void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.IconButton, 0,
                0);

            // A missing icon attribute yields 0, which is passed to SetImageResource unchanged.
            int image = styledAttributes.GetResourceId(Resource.Styleable.IconButton_buttonIcon, 0);
            _buttonIcon.SetImageResource(image);

            string text = styledAttributes.GetString(Resource.Styleable.IconButton_buttonTitle);
            _buttonTitle.Text = text;

            // The default of -1 and the check for a positive id mean the layout's own text style
            // is kept when no appearance attribute is given.
            int textStyle = styledAttributes.GetResourceId(Resource.Styleable.IconButton_buttonTitleAppearance, -1);
            if (textStyle > 0)
            {
                _buttonTitle.SetTextAppearance(textStyle);
            }
        }
    }
}
