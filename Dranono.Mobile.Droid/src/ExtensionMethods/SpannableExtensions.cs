/*
 * Adds styling to the first case-insensitive occurrence of a phrase inside a SpannableString: a
 * tappable span that runs an MvvmCross command plus a text color, bold, or underline. Each method
 * searches the spannable's current text, so calls can be chained on the same string to style
 * different phrases. A phrase that is not found leaves the string unchanged.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using MvvmCross.Commands;
using System;
using ForegroundColorSpan = Android.Text.Style.ForegroundColorSpan;

namespace Dranono.Mobile.Droid.ExtensionMethods
{
    public static class SpannableExtensions
    {
        internal static void MakeClickableText(this SpannableString spannable, string matchText, IMvxCommand command, Color foregroundColorSpan)
        {
            var str = spannable.ToString();

            // Only the first match is styled: matching "terms" in "Read our Terms" gives index 9
            // and toIndex 14. An empty matchText matches at index 0 and produces a zero-length
            // span.
            var index = str.IndexOf(matchText, StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                var toIndex = index + matchText.Length;

                var clickableTextSpan = new ClickableTextSpan(command);
                // A ClickableSpan only gets taps when the hosting TextView uses a movement method
                // such as LinkMovementMethod.
                spannable.SetSpan(clickableTextSpan, index, toIndex, SpanTypes.InclusiveInclusive);

                spannable.SetSpan(new ForegroundColorSpan(foregroundColorSpan), index, toIndex, SpanTypes.ExclusiveExclusive);
            }
        }

        private class ClickableTextSpan : ClickableSpan
        {
            private readonly IMvxCommand _command;
            public ClickableTextSpan(IMvxCommand command)
            {
                _command = command;
            }

            public override void OnClick(View widget)
            {
                _command.Execute();
            }
        }

        internal static void MakeTextBold(this SpannableString spannable, string matchText)
        {
            var str = spannable.ToString();
            var index = str.IndexOf(matchText, StringComparison.OrdinalIgnoreCase);

            if (index >= 0)
            {
                var toIndex = index + matchText.Length;
                var boldSection = new StyleSpan(TypefaceStyle.Bold);
                spannable.SetSpan(boldSection, index, toIndex, SpanTypes.InclusiveInclusive);
            }
        }

        internal static void MakeTextUnderline(this SpannableString spannable, string matchText)
        {
            var str = spannable.ToString();

            var index = str.IndexOf(matchText, StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                var toIndex = index + matchText.Length;
                spannable.SetSpan(new UnderlineSpan(), index, toIndex, SpanTypes.InclusiveInclusive);
            }
        }
    }
}
