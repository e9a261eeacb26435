/*
 * Android renderer for date pickers that adds left and right icons scaled to the text line height,
 * an optional icon tint, a rounded background, an optional smaller font and padding scaled by
 * screen density. Later property changes rebuild or recolour the icons. When focus changes, a
 * NullableDate outside the allowed range is pulled back to the nearest bound. The date dialog it
 * creates writes the chosen date back through the element stored at attach time, and it ends focus
 * on either button.
 */
namespace Dranono.Mobile.Droid.CustomRenderers.DataInput
{
    using System;
    using System.ComponentModel;

    using Android.App;
    using Android.Content;

    using Dranono.Mobile.Shared.Common.Controls.DataInput;

    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class BrandedDatePickerRenderer : DatePickerRenderer
    {
        /// <summary>
        /// Density rounded to a whole number by Convert.ToInt32, which rounds halves to even: 1.5
        /// becomes 2, 2.5 becomes 2 and 0.75 becomes 1. It turns dp constants into pixels.
        /// </summary>
        private int _displayDensity;

        private readonly Context _context;

        /// <summary>
        /// Element stored at attach time, which the dialog callbacks use to write dates and end
        /// focus.
        /// </summary>
        private Xamarin.Forms.DatePicker _element;

        public BrandedDatePickerRenderer(
            Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(
            ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // A renderer left with no new element skips setup entirely, so icons, background
            // and padding are applied whenever a new element attaches.
            if (e.NewElement == null)
            {
                return;
            }

            // Computed before the icon scaling and padding below, because both use it.
            _displayDensity = Convert.ToInt32(_context.Resources.DisplayMetrics.Density);

            var element = e.NewElement as BrandedDatePicker;
            if (element != null
                && Control != null)
            {
                _element = e.NewElement;

                Android.Graphics.Drawables.Drawable rightDrawable = null;
                Android.Graphics.Drawables.Drawable leftDrawable = null;
                var tintHex = element.IconTintHex;
                if (!string.IsNullOrWhiteSpace(element.LeftIconName))
                {
                    // Each icon is fitted into a box 30 dp wide and as tall as the control's line
                    // height, as worked out in BrandedRendererHelper.
                    leftDrawable = BrandedRendererHelper.GetDrawableImageToFit(_context, element.LeftIconName, Control.LineHeight, _displayDensity, tintHex);
                }
                if (!string.IsNullOrWhiteSpace(element.RightIconName))
                {
                    rightDrawable = BrandedRendererHelper.GetDrawableImageToFit(_context, element.RightIconName, Control.LineHeight, _displayDensity, tintHex);
                }
                // The two null arguments leave the top and bottom slots empty. A missing name also
                // clears its side, because every slot is replaced.
                Control.SetCompoundDrawablesWithIntrinsicBounds(leftDrawable, null, rightDrawable, null);

                Control.Background = DrawableUtils.GetDrawableForResource(Context, Resource.Drawable.drawable_default_rounded_corners_picker);
                if (element.UseSmallFontSize)
                {
                    // The TextSize setter takes scaled pixels, so this is 16 sp.
                    Control.TextSize = 16;
                }

                if (element.PlaceholderColor != Color.Default)
                {
                    // The placeholder colour stays until NullableDate gets a value. At that point
                    // OnElementPropertyChanged switches to the element's TextColor.
                    Control.SetTextColor(element.PlaceholderColor.ToAndroid());
                }
            }

            // Pixel padding from dp: at density 2 this gives 16 px left and right, 14 px top and
            // 16 px bottom.
            var paddingLeft = 8 * _displayDensity;
            var paddingRight = paddingLeft;

            var paddingTop = 7 * _displayDensity;
            var paddingBottom = 8 * _displayDensity;
            Control.SetPadding(paddingLeft, paddingTop, paddingRight, paddingBottom);
        }

        protected override void OnElementPropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var element = Element as BrandedDatePicker;
            if (element != null)
            {
                // A change to either icon rebuilds both sides, because
                // SetCompoundDrawablesWithIntrinsicBounds replaces all four slots at once.
                if (e.PropertyName.Equals(BrandedDatePicker.LeftIconNameProperty.PropertyName)
                    || e.PropertyName.Equals(BrandedDatePicker.RightIconNameProperty.PropertyName))
                {
                    Android.Graphics.Drawables.Drawable rightDrawable = null;
                    Android.Graphics.Drawables.Drawable leftDrawable = null;
                    if (!string.IsNullOrWhiteSpace(element.LeftIconName))
                    {
                        leftDrawable = BrandedRendererHelper.GetDrawableImageToFit(_context, element.LeftIconName, Control.LineHeight, _displayDensity, string.Empty);
                    }

                    if (!string.IsNullOrWhiteSpace(element.RightIconName))
                    {
                        rightDrawable = BrandedRendererHelper.GetDrawableImageToFit(_context, element.RightIconName, Control.LineHeight, _displayDensity, string.Empty);
                    }

                    Control.SetCompoundDrawablesWithIntrinsicBounds(leftDrawable, null, rightDrawable, null);
                }
                else if (e.PropertyName.Equals(BrandedEntry.IconTintHexProperty.PropertyName))
                {
                    var tintHex = element.IconTintHex;
                    var currentDrawables = Control.GetCompoundDrawables();
                    // Recolours every compound drawable in place, and null slots are skipped by
                    // the null-conditional call.
                    for (var i = 0; i < currentDrawables.Length; i++)
                    {
                        var tintColor = Color.FromHex(tintHex).ToAndroid();
                        var currentDrawable = currentDrawables[i];
                        currentDrawable?.SetColorFilter(tintColor, Android.Graphics.PorterDuff.Mode.SrcIn);
                    }
                }
                else if (e.PropertyName.Equals(VisualElement.IsFocusedProperty.PropertyName) && element.NullableDate.HasValue && (element.NullableDate.Value > element.MaximumDate || element.NullableDate.Value < element.MinimumDate))
                {
                    // Picks the bound that was exceeded: a date after MaximumDate becomes
                    // MaximumDate, and any other out-of-range date becomes MinimumDate. Assigning
                    // the date raises a further property change.
                    element.NullableDate = element.NullableDate.Value > element.MaximumDate ? element.MaximumDate : element.MinimumDate;
                }

                // A separate if rather than an else branch, so it is checked on every property
                // change, including the change raised by the clamp above.
                if (e.PropertyName.Equals(BrandedDatePicker.NullableDateProperty.PropertyName))
                {
                    if (element.NullableDate.HasValue)
                    {
                        Control.SetTextColor(Element.TextColor.ToAndroid());
                    }
                }
            }
        }

        protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            // Date-set callback. IsFocused is set through SetValueFromRenderer with the property
            // key because it is read-only from outside.
            var dialog = new DatePickerDialog(Context, (o, args) =>
            {
                _element.Date = args.Date;
                ((IElementController)_element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }, year, month, day);

            // Replacing both buttons sends clicks to OnOk and OnCancel instead of the dialog's
            // default handlers. The labels come from Android's own localized OK and Cancel
            // strings.
            dialog.SetButton((int)DialogButtonType.Positive, Context.Resources.GetString(Android.Resource.String.Ok), OnOk);
            dialog.SetButton((int)DialogButtonType.Negative, Context.Resources.GetString(Android.Resource.String.Cancel), OnCancel);
            return dialog;
        }

        private void OnCancel(
            object sender,
            DialogClickEventArgs e)
        {
            _element.Unfocus();
        }

        private void OnOk(
            object sender,
            DialogClickEventArgs e)
        {
            // Bit of a hack. It will be better to get the datapicker in the OnDateSet callback.
            _element.Date = ((DatePickerDialog)sender).DatePicker.DateTime;

            var element = Element as BrandedDatePicker;
            if (element != null)
            {
                // NullableDate is assigned only when it differs, which avoids raising a needless
                // property change.
                if (element.NullableDate != _element.Date)
                {
                    element.NullableDate = _element.Date;
                }
            }

            // Unfocusing closes the picker's focus state on OK, just as OnCancel does on Cancel.
            _element.Unfocus();
        }
    }
}
