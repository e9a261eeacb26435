/*
 * Restyles switch cells. GetCellCore builds the base cell, colors its label with the element's
 * TextColor and, from Lollipop on, swaps the switch thumb drawable. It stores the view and element
 * in fields. OnCellPropertyChanged reads those fields to re-tint the track with TrackColor while
 * the switch is off. The fields hold only the cell from the latest GetCellCore call.
 */
using Android.Widget;
using Plugin.CurrentActivity;
using Dranono.Mobile.Shared.Common.Controls;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class SwitchCellRenderer : Xamarin.Forms.Platform.Android.SwitchCellRenderer
    {
        private SwitchCellView _SwitchCellView;
        private SwitchCell _SwitchCellElement;

        protected override Android.Views.View GetCellCore(
            Xamarin.Forms.Cell item,
            Android.Views.View convertView,
            Android.Views.ViewGroup parent,
            Android.Content.Context context)
        {
            // Cast to the project's SwitchCell so TextColor and TrackColor can be read.
            _SwitchCellElement = item as SwitchCell;
            var cell = base.GetCellCore(item, convertView, parent, context);
            // Expects the row layout to have child 1 as a LinearLayout whose first child is the
            // label, and child 2 as the Switch.
            var switchCellLayout = ((cell as LinearLayout).GetChildAt(1) as LinearLayout).GetChildAt(0) as TextView;
            switchCellLayout.SetTextColor(_SwitchCellElement.TextColor.ToAndroid());

            if ((cell as LinearLayout).GetChildAt(2) is Switch switchT && global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
            {
                switchT.ThumbDrawable = DrawableUtils.GetDrawableForResource(CrossCurrentActivity.Current.Activity, Resource.Drawable.switch_cell_thumb_selected);
            }
            _SwitchCellView = cell as SwitchCellView;
            return cell;
        }

        protected override void OnCellPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnCellPropertyChanged(sender, args);

            var switchControl = _SwitchCellView.AccessoryView as Switch;
            // The track is tinted only while unchecked. On a checked switch the track keeps
            // whatever filter it already had.
            if (switchControl != null && _SwitchCellElement != null && !switchControl.Checked)
            {
                var color = _SwitchCellElement.TrackColor.ToAndroid();
                switchControl.TrackDrawable.SetColorFilter(new global::Android.Graphics.PorterDuffColorFilter(color, global::Android.Graphics.PorterDuff.Mode.SrcIn));
            }
        }
    }
}
