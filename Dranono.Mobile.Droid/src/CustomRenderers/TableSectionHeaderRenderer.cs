/*
 * Hides text-cell rows that have no text. Rows with non-empty Text pass through unchanged. An
 * empty or null Text, or an item that is not a TextCell, makes the row Gone, removes all its
 * children and zeroes its minimum height and padding so it takes no space.
 */
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class TableSectionHeaderRenderer : TextCellRenderer
    {
        protected override Android.Views.View GetCellCore(
            Xamarin.Forms.Cell item,
            Android.Views.View convertView,
            Android.Views.ViewGroup parent,
            Android.Content.Context context)
        {
            var cell = base.GetCellCore(item, convertView, parent, context) as Android.Views.ViewGroup;

            var formsTextCell = item as Xamarin.Forms.TextCell;
            if (!string.IsNullOrEmpty(formsTextCell?.Text))
            {
                return cell;
            }
            cell.Visibility = Android.Views.ViewStates.Gone;
            // Always removing index 0 empties the group without skipping children as the remaining
            // indexes shift.
            while (cell.ChildCount > 0)
            {
                cell.RemoveViewAt(0);
            }
            cell.SetMinimumHeight(0);
            cell.SetPadding(0, 0, 0, 0);

            return cell;
        }
    }
}
