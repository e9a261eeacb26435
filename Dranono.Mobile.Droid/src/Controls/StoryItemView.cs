/*
 * A LinearLayout that inflates a story item made of a border image and a text label. It exposes
 * the label text directly and shows whether the story has been viewed by hiding the border.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
    public class StoryItemView : LinearLayout
    {
        private ImageView img_border;
        private TextView txt_text;

        /// <summary>
        /// The field starts false, but the border's visibility comes from the layout until IsViewed
        /// is first set.
        /// </summary>
        private bool _isViewed;

        public StoryItemView(Context context) : base(context)
        {
            Initialize();
        }

        public StoryItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public StoryItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.main_view_story_item, this);
            img_border = view.FindViewById<ImageView>(Resource.Id.img_border);
            txt_text = view.FindViewById<TextView>(Resource.Id.txt_text);
        }

        public string Text { 
            get => txt_text.Text; 
            set => txt_text.Text = value; 
        }

        public bool IsViewed
        {
            get => _isViewed;
            set
            {
                _isViewed = value;
                // Invisible, not Gone, keeps the border's space in the layout, so the item does
                // not shift once it is viewed. Unviewed items show the border.
                img_border.Visibility = _isViewed ? ViewStates.Invisible : ViewStates.Visible;
            }
        }
    }
}
