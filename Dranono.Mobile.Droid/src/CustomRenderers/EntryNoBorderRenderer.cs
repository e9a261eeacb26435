/*
 * Removes the entry's default look. On first attach the text is centered vertically, the
 * background becomes plain white and any color filter on it is cleared.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class EntryNoBorderRenderer : EntryRenderer
    {
        public EntryNoBorderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                return;
            }

            var textView = Control;
            textView.Gravity = GravityFlags.CenterVertical;
            // Setting a background color replaces the default underline drawable with a solid
            // color, which removes the visible border.
            textView.SetBackgroundColor(Android.Graphics.Color.White);
            textView.Background.ClearColorFilter();
        }
    }
}
