/*
 * Pairs a title text view with a value text view taken from the control_small_title_with_value
 * layout. The title is set only from the titleText XML attribute. The value can come from
 * valueText in XML and can be changed later through Value.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Droid;

namespace Dranono.Mobile.Droid.Controls
{
    public class SmallTitleWithValueView : LinearLayout
    {
        private TextView _titleTextView;
        private TextView _valueTextView;

        public string Value
        {
            get => _valueTextView.Text;
            set { _valueTextView.Text = value; }
        }

        public SmallTitleWithValueView(Context context) : base(context)
        {
            Initialize();
        }

        public SmallTitleWithValueView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();

            // Runs only for views inflated from XML. A view built in code gets no title from this
            // class and shows whatever text the layout holds.
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.control_small_title_with_value, this);

            _titleTextView = view.FindViewById<TextView>(Resource.Id.LpeDetailsCardTitle);
            _valueTextView = view.FindViewById<TextView>(Resource.Id.SmallValueTextView);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SmallTitleWithValueView, 0, 0);

            var titleText = typedArray.GetString(Resource.Styleable.SmallTitleWithValueView_titleText);
            _titleTextView.Text = titleText;

            var valueText = typedArray.GetString(Resource.Styleable.SmallTitleWithValueView_valueText);
            _valueTextView.Text = valueText;
        }
    }
}
