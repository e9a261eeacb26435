/*
 * Android renderer for list views that adds nothing: it only passes the context to the stock
 * ListViewRenderer, so lists draw as usual.
 */
using Android.Content;
using Dranono.Mobile.Shared.Common.Controls;
using Dranono.Mobile.Shared.Common.Effects;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class LockedListViewRenderer : ListViewRenderer
    {
        public LockedListViewRenderer(Context context) : base(context)
        {
        }

    }
}
