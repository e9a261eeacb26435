/*
 * A statistic card that inflates a layout with an icon, a title, an optional second title, an
 * optional subtitle and a value text, and exposes their text, visibility and colors. Initialize
 * binds the child views and must run before ApplyStyledAttributes. ApplyStyledAttributes reads the
 * XML attributes and routes value text and visibility through the public properties, so the
 * backing flags match the views. Colors from XML are written straight to the views, and ValueColor
 * and TitleColor let code change the value and title colors later.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
    public class NumberStatsCard : LinearLayout
    {
        private ImageView _iconImageView;
        private TextView _titleTextView;
        private TextView _secondTitleTextView;
        private TextView _subtitleTextView;
        private TextView _valueTextView;
        /// <summary>
        /// The three visibility flags are kept in step with their child views by the matching
        /// property setters.
        /// </summary>
        private bool _iconIsVisible;
        private bool _secondTitleIsVisible;
        private bool _subtitleIsVisible;
        /// <summary>
        /// These two fields hold only values assigned through ValueColor and TitleColor. Colors
        /// read from XML attributes go directly to the text views and are not stored here, so the
        /// getters return the default Color until code sets them.
        /// </summary>
        private Color _valueColor;
        private Color _titleColor;

        /// <summary>
        /// Used when the card is created in code: no attributes are applied, so the child views
        /// keep the inflated layout's values.
        /// </summary>
        public NumberStatsCard(Context context) : base(context)
        {
            Initialize();
        }

        public NumberStatsCard(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.number_stats_card, this);
            _iconImageView = view.FindViewById<ImageView>(Resource.Id.iconImageView);
            _titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            _secondTitleTextView = view.FindViewById<TextView>(Resource.Id.secondTitleTextView);
            _subtitleTextView = view.FindViewById<TextView>(Resource.Id.subtitleTextView);
            _valueTextView = view.FindViewById<TextView>(Resource.Id.valueTextView);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var styledAttrs = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.NumberStatsCard, 0, 0);
            // An absent icon attribute yields 0, which is passed unchanged to SetImageResource.
            var iconResourceId = styledAttrs.GetResourceId(Resource.Styleable.NumberStatsCard_android_icon, 0);
            _iconImageView.SetImageResource(iconResourceId);
            var title = styledAttrs.GetString(Resource.Styleable.NumberStatsCard_android_title);
            _titleTextView.Text = title;
            var secondTitle = styledAttrs.GetString(Resource.Styleable.NumberStatsCard_android_secondTitle);
            _secondTitleTextView.Text = secondTitle;
            var subtitle = styledAttrs.GetString(Resource.Styleable.NumberStatsCard_android_subtitle);
            _subtitleTextView.Text = subtitle;
            // GetString returns null when the attribute is absent, and that null becomes the value
            // text through the Value setter.
            var value = styledAttrs.GetString(Resource.Styleable.NumberStatsCard_android_value);
            Value = value;
            // All three optional parts default to hidden, and hiding uses Gone. A card declared
            // with none of these flags shows only its title and value.
            var iconIsVisible = styledAttrs.GetBoolean(Resource.Styleable.NumberStatsCard_android_iconIsVisible, false);
            IconIsVisible = iconIsVisible;
            var secondTitleIsVisible = styledAttrs.GetBoolean(Resource.Styleable.NumberStatsCard_android_secondTitleIsVisible, false);
            SecondTitleIsVisible = secondTitleIsVisible;
            var subtitleIsVisible = styledAttrs.GetBoolean(Resource.Styleable.NumberStatsCard_android_subtitleIsVisible, false);
            SubtitleIsVisible = subtitleIsVisible;
            // The fallback is converted once to an ARGB int, because TypedArray.GetColor takes an
            // int default, and all four text colors below share it. For example, with only
            // valueTextColor set, the title, second title and subtitle all use BlackPen.
            var defaultColor = context.Resources.GetColor(Resource.Color.BlackPen).ToArgb();
            var titleColor = styledAttrs.GetColor(Resource.Styleable.NumberStatsCard_android_titleTextColor, defaultColor);
            _titleTextView.SetTextColor(titleColor);
            var secondTitleColor = styledAttrs.GetColor(Resource.Styleable.NumberStatsCard_android_secondTitleTextColor, defaultColor);
            _secondTitleTextView.SetTextColor(secondTitleColor);
            var subtitleColor = styledAttrs.GetColor(Resource.Styleable.NumberStatsCard_android_subtitleTextColor, defaultColor);
            _subtitleTextView.SetTextColor(subtitleColor);
            var valueColor = styledAttrs.GetColor(Resource.Styleable.NumberStatsCard_android_valueTextColor, defaultColor);
            _valueTextView.SetTextColor(valueColor);
            // Bold is only ever added: a false or missing attribute leaves the layout's typeface
            // unchanged. The current typeface is passed in, so the font family stays the same and
            // only the style changes.
            var titleIsBold = styledAttrs.GetBoolean(Resource.Styleable.NumberStatsCard_android_titleIsBold, false);
            if (titleIsBold)
            {
                _titleTextView.SetTypeface(_titleTextView.Typeface, TypefaceStyle.Bold);
            }
        }

        public bool IconIsVisible 
        {
            get => _iconIsVisible;
            set
            {
                _iconIsVisible = value;
                _iconImageView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool SecondTitleIsVisible
        {
            get => _secondTitleIsVisible;
            set
            {
                _secondTitleIsVisible = value;
                _secondTitleTextView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        } 

        public bool SubtitleIsVisible
        {
            get => _subtitleIsVisible;
            set
            {
                _subtitleIsVisible = value;
                _subtitleTextView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Reads and writes the text view directly, with no separate backing field.
        /// </summary>
        public string Value
        {
            get => _valueTextView.Text;
            set => _valueTextView.Text = value;
        }

        public Color ValueColor
        {
            get => _valueColor;
            set
            {
                _valueColor = value;
                _valueTextView.SetTextColor(value);
            }
        }

        public Color TitleColor
        {
            get => _titleColor;
            set
            {
                _titleColor = value;
                _titleTextView.SetTextColor(value);
            }
        }
    }
}
