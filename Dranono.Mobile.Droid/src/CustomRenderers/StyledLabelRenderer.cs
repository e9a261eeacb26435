/*
 * Gives every label rendered here a 10 dp horizontal padding and the
 * reference_input_control_background drawable. For a StyledLabel, it also switches between
 * single-line ellipsized text and multi-line text from IsWrappedToSingleLine. That switch is
 * applied at attach time and again whenever that property changes.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using Android.Text;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Shared.Common.Controls;
using System;

namespace Dranono.Mobile.Droid.CustomRenderers
{
    public class StyledLabelRenderer : LabelRenderer
    {
        private readonly Context _context;
        public StyledLabelRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            // Without a native view there is nothing to style.
            if (Control == null)
            {
                return;
            }

            var styledLabel = Element as StyledLabel;
            if (styledLabel != null && styledLabel.IsWrappedToSingleLine)
            {
                // Long text is cut to one line with an ellipsis at the end, e.g. "Quarterly report
                // for…".
                Control.SetSingleLine();
                Control.SetMaxLines(1);
                Control.Ellipsize = TextUtils.TruncateAt.End;
                Control.CanScrollHorizontally(int.MaxValue);
            }

            // Density is rounded to an int before multiplying: 1.5 gives 2 and so 20 px, and 2.625
            // gives 3 and so 30 px.
            var paddingLeftAndRight = 10 * Convert.ToInt32(_context.Resources.DisplayMetrics.Density);
            Control.SetPadding(paddingLeftAndRight, 0, paddingLeftAndRight, 0);

            // The same background resource the styled picker uses, so labels and inputs share a
            // look.
            this.Control.Background = DrawableUtils.GetDrawableForResource(this.Context, Resource.Drawable.reference_input_control_background);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var styledLabel = Element as StyledLabel;

            // The property is matched by a literal name string rather than a BindableProperty
            // field, so the string has to match the property name exactly.
            if (styledLabel != null && Control != null && e.PropertyName == "IsWrappedToSingleLine")
            {
                if (styledLabel.IsWrappedToSingleLine)
                {
                    Control.SetSingleLine();
                    Control.Ellipsize = TextUtils.TruncateAt.End;
                }
                else
                {
                    // Unwrapping leaves single-line mode, drops ellipsizing and allows unlimited lines.
                    Control.SetSingleLine(false);
                    Control.Ellipsize = null;
                    Control.SetMaxLines(int.MaxValue);
                }
            }
        }
    }
}
