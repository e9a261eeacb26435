using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

// ReSharper disable once CheckNamespace
namespace Dranono.Mobile.Droid.Controls
{
    /// <summary>
    /// Tab label with a count badge that hides itself for an empty or zero count.
    /// </summary>
    public class TabItemWithCounter : LinearLayout
    {
        private TextView _titleCounter;
        private TextView _titleTextView;

        public TabItemWithCounter(Context context) : base(context)
        {
            Initialize();
        }

        /*This is actually the constructor method that gets called when a view is inflated from XML. 
          You have to define it if you want to use your custom view from the Designer or when inflating layout XML. 
          That way you make your view generally usable.*/
        public TabItemWithCounter(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();

            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.main_view_tabitem_with_counter, this);
            _titleCounter = view.FindViewById<TextView>(Resource.Id.bpl_title);
            _titleTextView = view.FindViewById<TextView>(Resource.Id.iconbutton_title);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            TypedArray styledAttributes =
                context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TabItemWithCounter, 0, 0);
            string displayTitle = styledAttributes.GetString(Resource.Styleable.TabItemWithCounter_tabCounter);
            // Set straight from XML without the visibility rule in Counter, so an XML value of "0"
            // is still shown.
            _titleCounter.Text = displayTitle;

            string initialMessage = styledAttributes.GetString(Resource.Styleable.TabItemWithCounter_tabTitle);
            _titleTextView.Text = initialMessage;
        }

        public string Title
        {
            get => _titleTextView.Text;
            set => _titleTextView.Text = value;
        }

        public string Counter
        {
            get => _titleCounter.Text;
            set
            {
                _titleCounter.Text = value;

                // Hidden only for null, empty or exactly "0"; values such as "00" or " " stay
                // visible.
                _titleCounter.Visibility = string.IsNullOrEmpty(value) || value.Equals("0") ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
