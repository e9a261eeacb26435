/*
 * Draws one day cell for a day picker: a name label, a number label and a marker image, all
 * inflated from a layout into this view. DayName writes straight through to its label. DayNumber
 * and Status are stored in fields, and each of their setters re-renders the number label from both
 * values; Status also toggles the marker. Because the label is rebuilt from both fields, the two
 * can be set in either order, and the label is left untouched until a DayNumber arrives.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Core.Common.ViewModels;
using AndroidApplication = Android.App.Application;
using AndroidColor = Android.Graphics.Color;
using AndroidX.Core.Content;

namespace Dranono.Mobile.Droid.Controls
{
    public class DayPickerItem : RelativeLayout
    {
        private TextView _dayNameLabel;
        private TextView _dayNumberLabel;
        private ImageView _selectedImage;

        private string _dayNumber;
        private CalendarDateViewModel.CalendarDateStatus _status;

        public DayPickerItem(Context context) : base(context)
        {
            Initialize();
        }

        public DayPickerItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public DayPickerItem(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Passing this as the root attaches the inflated layout as children of this view, so
            // the child lookups below search it.
            var view = Inflate(Context, Resource.Layout.day_picker_item, this);
            _dayNameLabel = view.FindViewById<TextView>(Resource.Id.day_picker_item_day_name);
            _dayNumberLabel = view.FindViewById<TextView>(Resource.Id.day_picker_item_day_number);
            _selectedImage = view.FindViewById<ImageView>(Resource.Id.day_picker_item_slected_image);
        }

        public string DayName
        {
            get => _dayNameLabel.Text;
            set => _dayNameLabel.Text = value;
        }

        /// <summary>
        /// Kept in a field rather than read back from the label, because the label holds styled
        /// spans and the raw value is needed to rebuild them when Status changes.
        /// </summary>
        public string DayNumber
        {
            get => _dayNumber;
            set
            {
                _dayNumber = value;
                UpdateDayNumberLabel();
            }
        }
        public CalendarDateViewModel.CalendarDateStatus Status
        {
            get => _status;
            set
            {
                _status = value;
                UpdateSelectedImageVisibility();
                UpdateDayNumberLabel();
            }
        }

        private void UpdateSelectedImageVisibility()
        {
            // Invisible rather than Gone keeps the marker's space, so the cell's layout does not
            // shift when the status changes.
            if (_status == CalendarDateViewModel.CalendarDateStatus.Available || _status ==  CalendarDateViewModel.CalendarDateStatus.Selected)
            {
                _selectedImage.Visibility = ViewStates.Visible;
            }
            else
            {
                _selectedImage.Visibility = ViewStates.Invisible;
            }
        }

        private void UpdateDayNumberLabel()
        {
            // Returning here lets Status be set before DayNumber; the label is rendered once the
            // number arrives.
            if (DayNumber == null) return;

            var context = AndroidApplication.Context;
            var spannableString = new SpannableString(DayNumber);

            int color;
            // Each status picks a text style and a colour. For example, Selected with DayNumber
            // "14" gives a struck-through "14" in white, and NotAvailable strikes through in the
            // not-available colour. Any status not listed falls through to bold text in the
            // primary colour.
            switch (Status)
            {
                case CalendarDateViewModel.CalendarDateStatus.Available:
                    color = ContextCompat.GetColor(context, Android.Resource.Color.White);
                    spannableString.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, spannableString.Length(),
                        SpanTypes.ExclusiveExclusive);
                    break;
                case CalendarDateViewModel.CalendarDateStatus.Selected:
                    spannableString.SetSpan(new StrikethroughSpan(), 0, spannableString.Length(),
                        SpanTypes.ExclusiveExclusive);
                    color = ContextCompat.GetColor(context, Android.Resource.Color.White);
                    break;
                case CalendarDateViewModel.CalendarDateStatus.NotAvailable:
                    spannableString.SetSpan(new StrikethroughSpan(), 0, spannableString.Length(),
                        SpanTypes.ExclusiveExclusive);
                    color = ContextCompat.GetColor(context, Resource.Color.day_picker_item_text_not_available);
                    break;
                default:
                    spannableString.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, spannableString.Length(),
                        SpanTypes.ExclusiveExclusive);
                    color = ContextCompat.GetColor(context, Resource.Color.text_primary);
                    break;
            }

            // The colour span covers the whole string like the style span, so both apply to every
            // character; the Spannable buffer type keeps the spans on the label.
            spannableString.SetSpan(new ForegroundColorSpan(new AndroidColor(color)), 0, spannableString.Length(),
                SpanTypes.ExclusiveExclusive);
            _dayNumberLabel.SetText(spannableString, TextView.BufferType.Spannable);
        }
    }
}
