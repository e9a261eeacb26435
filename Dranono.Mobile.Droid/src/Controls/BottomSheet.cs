/*
 * Shows a titled list of text options in a Material bottom sheet dialog and runs the action of the
 * option the user taps. Callers set Title and fill Options before the sheet is shown, because they
 * are read when the hosting activity is created. OnCreateView captures the title and list views
 * and OnActivityCreated fills them. A tap runs the matching action and then dismisses the sheet,
 * and the dismissal runs DismissAction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;

namespace Dranono.Mobile.Droid.Controls
{
    public class BottomSheetOption
    {
        public string Text { get; set; }
        public Action Action { get; set; }
    }

    public class BottomSheet : BottomSheetDialogFragment
    {
        private readonly IList<BottomSheetOption> _options = new List<BottomSheetOption>();

        private TextView _lbl_title;
        private ListView _lw_optionsList;

        public Action DismissAction { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// This is the live list, so callers add options to it directly rather than replacing it.
        /// </summary>
        public IList<BottomSheetOption> Options => _options;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.bottom_sheet_legacy, container, false);

            _lbl_title = view.FindViewById<TextView>(Resource.Id.lbl_title);
            _lw_optionsList = view.FindViewById<ListView>(Resource.Id.lw_options_list);

            return view;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(StyleNormal, Resource.Style.DialogFragmentStyle);
        }

        [Obsolete]
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            _lbl_title.Text = Title;

            var optionsListAdapter = new ArrayAdapter<string>(
                Application.Context,
                Resource.Layout.bottom_sheet_item,
                Options.Select(x => x.Text).ToArray());

            _lw_optionsList.Adapter = optionsListAdapter;
            _lw_optionsList.ItemClick += OptionsList_ItemClick;
        }

        private void OptionsList_ItemClick(
            object sender,
            AdapterView.ItemClickEventArgs e)
        {
            // Options are matched by their displayed text. When two options share the same text,
            // the first one's action runs, and an option with no action only closes the sheet.
            var selectedText = ((TextView)e.View).Text;
            var option = Options.FirstOrDefault(x => x.Text.Equals(selectedText));
            option?.Action?.Invoke();

            Dismiss();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            DismissAction?.Invoke();
        }
    }
}
