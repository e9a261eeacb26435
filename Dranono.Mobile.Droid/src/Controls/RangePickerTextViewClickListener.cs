/*
 * A click listener that opens a fresh range picker dialog with the stored options on the
 * activity's support fragment manager under a fixed tag.
 */
using Android.Views;
using AndroidX.Fragment.App;

namespace Dranono.Mobile.Droid.Controls
{
    public class RangePickerTextViewClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private const string FragmentTag = "RangePickerDialogFragment";

        private readonly FragmentActivity _activity;
        private readonly RangePickerOptions _options;

        public RangePickerTextViewClickListener(FragmentActivity activity, RangePickerOptions options)
        {
            _activity = activity;
            _options = options;
        }

        public void OnClick(View v)
        {
            var fragmentManager = _activity.SupportFragmentManager;
            // Each click builds a new fragment, but they all share the same options object.
            var fragment = new RangePickerDialogFragment(_options);
            fragment.Show(fragmentManager, FragmentTag);
        }
    }
}
