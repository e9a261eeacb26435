/*
 * Adapts the native text view behind a Forms picker. On first attach it turns off suggestions and
 * clears the background's color filter. For a BindablePicker it also copies the text color and
 * font size, loads optional left and right icons and, when ApplyStyle is set, swaps in a styled
 * background with density-scaled padding. Icons are resolved by CheckIconProperties both at attach
 * time and whenever either icon name changes. It looks each name up as a drawable resource and
 * scales the bitmap to the control's line height.
 */
using Dranono.Mobile.Shared.Common.Controls;

using Android.Content;
using Android.OS;
using AndroidX.Core.Content;
using Android.Text;
using Android.Util;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using System;
using Color = Android.Graphics.Color;
using ComponentName = Android.Content.ComponentName;
using AColor = Android.Graphics.Color;


namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class BindablePickerRenderer : PickerRenderer
    {
        /// <summary>
        /// Screen density as a whole number. Convert.ToInt32 rounds to the nearest integer, so
        /// 2.625 becomes 3. It is set only when ApplyStyle is true.
        /// </summary>
        private int _displayDensity;
        private readonly Context _context;
        public BindablePickerRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            // When the renderer is moved from an old element to a new one, all setup below is
            // skipped and the native view keeps its earlier styling.
            if (e.OldElement != null)
            {
                return;
            }
            var textView = Control;

            // Assigning this replaces the whole input type with just the no-suggestions flag.
            textView.InputType = InputTypes.TextFlagNoSuggestions;
            textView.Background.ClearColorFilter();

            // Non-BindablePicker elements stop here and keep only the two changes above.
            var picker = e.NewElement as BindablePicker;
            if (picker == null)
            {
                return;
            }
            // One color is used for text, hint, highlight and links, so all four always match.
            var color = picker.TextColor.ToAndroid();
            textView.SetTextColor(color);
            textView.SetHintTextColor(color);
            textView.SetHighlightColor(color);
            textView.SetLinkTextColor(color);
            // TextView.TextSize takes the value in scaled pixels, so a FontSize of 14 means 14 sp.
            textView.TextSize = picker.FontSize;
            CheckIconProperties(picker, textView);

            // Padding is 8 dp on the left, right and bottom and 7 dp on top, each times the
            // rounded density. At density 3 that is 24, 21, 24 and 24 px.
            if (picker.ApplyStyle)
            {
                _displayDensity = Convert.ToInt32(this._context.Resources.DisplayMetrics.Density);

                this.Control.Background = DrawableUtils.GetDrawableForResource(this.Context, Resource.Drawable.reference_input_control_background);
                var paddingDp = 8;
                var paddingLeft = paddingDp * _displayDensity;
                var paddingRight = paddingDp * _displayDensity;
                var paddingTop = 7 * _displayDensity;
                var paddingBottom = 8 * _displayDensity;
                this.Control.SetPadding(paddingLeft, paddingTop, paddingRight, paddingBottom);
            }
        }

        protected override void OnElementPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only the two icon properties are handled here. Text color, font size and style are
            // not reapplied after attach.
            if (e.PropertyName.Equals(BindablePicker.LeftIconNameProperty.PropertyName) || e.PropertyName.Equals(BindablePicker.RightIconNameProperty.PropertyName))
            {
                var bindablePicker = Element as BindablePicker;
                if (bindablePicker == null)
                {
                    return;
                }

                var entryControl = Control;
                if (entryControl == null)
                {
                    return;
                }
                CheckIconProperties(bindablePicker, entryControl);
            }
        }

        /// <summary>
        /// Each name is lowercased before lookup, so "Calendar" resolves the drawable "calendar". A
        /// blank name leaves that side empty. If neither name resolves, the compound drawables are
        /// left untouched and any earlier icons stay.
        /// </summary>
        private void CheckIconProperties(BindablePicker bindablePicker, TextView entry)
        {
            Android.Graphics.Drawables.Drawable leftIconDrawable = null;
            if (!string.IsNullOrWhiteSpace(bindablePicker.LeftIconName))
            {
                var drawableName = bindablePicker.LeftIconName.ToLowerInvariant();
                leftIconDrawable = GetDrawableImage(drawableName);
            }

            Android.Graphics.Drawables.Drawable rightIconDrawable = null;
            if (!string.IsNullOrWhiteSpace(bindablePicker.RightIconName))
            {
                var drawableName = bindablePicker.RightIconName.ToLowerInvariant();
                rightIconDrawable = GetDrawableImage(drawableName);
            }

            if (leftIconDrawable != null || rightIconDrawable != null)
            {
                // ScaledDensity is cut to an int before multiplying, so 2.625 gives 5 × 2 = 10 px
                // between icon and text.
                entry.CompoundDrawablePadding = 5 * (int)this.Resources.DisplayMetrics.ScaledDensity;
                entry.SetCompoundDrawablesWithIntrinsicBounds(leftIconDrawable, null, rightIconDrawable, null);
            }
        }

        /// <summary>
        /// Returns null when the name has no drawable resource (GetIdentifier gives 0) or when the
        /// resource is not a BitmapDrawable. Otherwise the bitmap is sized to fit a square of the
        /// control's LineHeight.
        /// </summary>
        private Android.Graphics.Drawables.BitmapDrawable GetDrawableImage(string drawableName)
        {
            Android.Graphics.Drawables.BitmapDrawable drawableImage = null;
            int resourceId = Resources.GetIdentifier(drawableName, "drawable", Context.PackageName);
            if (resourceId > 0)
            {
                var drawable = ContextCompat.GetDrawable(Context, resourceId);
                var bitmapDrawable = drawable as Android.Graphics.Drawables.BitmapDrawable;
                if (bitmapDrawable != null)
                {
                    drawableImage = DrawableUtils.GetSizedBitmapImageToFit(Resources, bitmapDrawable, Control.LineHeight, Control.LineHeight);
                }
            }

            return drawableImage;
        }


    }
}
