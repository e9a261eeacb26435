/*
 * Removes the row separators of a TableView on Android by giving the native list that renders it a
 * zero divider height and a transparent divider.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Dranono.Mobile.Shared.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class FormTableViewRenderer : TableViewRenderer
    {
        public FormTableViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
            {
                return;
            }

            var listView = Control;
            // Both are set so neither a gap nor a line remains between rows.
            listView.DividerHeight = 0;
            listView.Divider = new ColorDrawable(Android.Graphics.Color.Transparent);
        }
    }
}
