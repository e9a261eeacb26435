/*
 * Lays out recycler view items in one horizontal row, not reversed, with each child one seventh of
 * the manager's width.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace Dranono.Mobile.Droid
{
    public class DayPickerLayoutManager : LinearLayoutManager
    {
        public DayPickerLayoutManager(Context context) : base(context, Horizontal, false)
        {
        }

        public override bool CheckLayoutParams(AndroidX.RecyclerView.Widget.RecyclerView.LayoutParams lp)
        {
            // The width is overwritten on every check and every params object is accepted. For
            // example, 700 px gives 100 px items, and 705 px also gives 100 because of integer
            // division.
            lp.Width = this.Width / 7;
            return true;
        }
    }
}
