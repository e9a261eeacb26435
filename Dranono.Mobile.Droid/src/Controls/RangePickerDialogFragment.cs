/*
 * A dialog fragment with two NumberPickers for the low and high ends of a range, built from a
 * RangePickerOptions. Each picker shows the options' display labels, and its index maps back into
 * the same list. Every value change revalidates the pair and toggles the warning label and the OK
 * button. OK passes the chosen pairs to the ValuesUpdated callback.
 */
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang.Reflect;
using Android.Graphics.Drawables;
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;
using System;
using NLog;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Droid.Controls
{
    public class RangePickerDialogFragment : DialogFragment
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private readonly RangePickerOptions _options;
        NumberPicker minValuePicker;
        NumberPicker maxValuePicker;
        View validationLabel;
        Button okButton;

        public RangePickerDialogFragment(RangePickerOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// The parameterless constructor leaves _options null, which OnViewCreated handles by
        /// dismissing.
        /// </summary>
        public RangePickerDialogFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.booking_time_range_picker_dialog, container);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A fragment recreated by the system has no options to show, so it closes itself.
            if (_options == null)
            {
                DismissAllowingStateLoss();
                return;
            }

            var title = view.FindViewById<TextView>(Resource.Id.booking_time_range_picker_title);
            title.Text = _options.Title;

            var cancelButton = view.FindViewById<Button>(Resource.Id.booking_time_range_picker_cancel);
            cancelButton.Click += Cancel_Click;

            okButton = view.FindViewById<Button>(Resource.Id.booking_time_range_picker_ok);
            okButton.Click += OK_Click;

            validationLabel = view.FindViewById(Resource.Id.booking_time_range_picker_validation);

            minValuePicker = view.FindViewById<NumberPicker>(Resource.Id.booking_time_range_picker_left);
            SetupPicker(minValuePicker, _options.MinValues, _options.GetSelectedMinValue());

            maxValuePicker = view.FindViewById<NumberPicker>(Resource.Id.booking_time_range_picker_right);
            SetupPicker(maxValuePicker, _options.MaxValues, _options.GetSelectedMaxValue());
        }

        private void SetupPicker(NumberPicker picker, IList<IntegerValuePair> values, IntegerValuePair selectedValue)
        {
            // Blocking descendant focus keeps the picker's inner text field from taking focus, so
            // values change only by scrolling.
            picker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            picker.SetDisplayedValues(values.Select(x => x.DisplayValue).ToArray());
            picker.MinValue = 0;
            picker.MaxValue = values.Count - 1;
            // The picker index is the position of the selected pair in the same list, found with
            // IndexOf and so with the pair's Equals.
            picker.Value = values.IndexOf(selectedValue);
            picker.ValueChanged += Picker_ValueChanged;
            RemovePickerDivider(picker);
        }

        private void RemovePickerDivider(NumberPicker picker)
        {
            try
            {
                // The divider is removed by reflection on a private field of NumberPicker; if that
                // fails, the error is logged and the picker keeps its divider.
                Field selectionDividerField = Java.Lang.Class.FromType(typeof(NumberPicker)).GetDeclaredField("mSelectionDivider");
                selectionDividerField.Accessible = true;
                Drawable colorDrawable = new ColorDrawable(Color.Transparent);
                selectionDividerField.Set(picker, colorDrawable);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void Picker_ValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            ValidateValues();
        }

        private void ValidateValues()
        {
            // Both pickers at index 0 always pass. Otherwise min above max fails unless max is at
            // index 0, and equal indexes fail when DontAllowEqualValues is set. Example: 3 and 0
            // pass, 3 and 2 fail, 2 and 2 with the flag fail.
            if(minValuePicker.Value != 0 || maxValuePicker.Value != 0)
            {
                if(minValuePicker.Value > maxValuePicker.Value && maxValuePicker.Value != 0)
                {
                    ShowInvalidState();
                    return;
                }
                if(_options.DontAllowEqualValues && minValuePicker.Value == maxValuePicker.Value)
                {
                    ShowInvalidState();
                    return;
                }
            }
            ShowValidState();
        }

        private void ShowInvalidState()
        {
            // The label is made Invisible rather than Gone when valid, so showing it does not
            // shift the layout.
            validationLabel.Visibility = ViewStates.Visible;
            okButton.Enabled = false;
        }

        private void ShowValidState()
        {
            validationLabel.Visibility = ViewStates.Invisible;
            okButton.Enabled = true;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Picker values are indexes into the lists passed to SetupPicker, so they map straight
            // back to the pairs.
            IntegerValuePair min = _options.MinValues[minValuePicker.Value];
            IntegerValuePair max = _options.MaxValues[maxValuePicker.Value];
            _options?.ValuesUpdated(min, max);
            Dismiss();
        }
    }
}
