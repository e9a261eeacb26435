/*
 * Underlines the Android text view behind a Xamarin.Forms element while this effect is attached,
 * and removes the underline when it detaches; it applies the underline again when a Label's text
 * or formatted text changes.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dranono.Mobile.Droid.Effects
{
    public class UnderlineEffect : PlatformEffect
    {
        protected override void OnAttached() => SetUnderline(underlined: true);

        protected override void OnDetached() => SetUnderline(underlined: false);

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            if (args.PropertyName == Label.TextProperty.PropertyName || args.PropertyName == Label.FormattedTextProperty.PropertyName)
            {
                SetUnderline(true);
            }
        }

        void SetUnderline(bool underlined)
        {
            try
            {
                // If Control is not a TextView, this cast throws and the catch below ignores it,
                // so no underline is applied.
                var targetTextView = (TextView)Control;
                if (underlined)
                {
                    // OR sets only the underline bit and leaves the other paint flags unchanged.
                    targetTextView.PaintFlags |= PaintFlags.UnderlineText;
                }
                else
                {
                    // AND with the complement clears only the underline bit.
                    targetTextView.PaintFlags &= ~PaintFlags.UnderlineText;
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
