/*
 * A TextView that removes "__" markers from its text and underlines what was between the first
 * two. It formats once at construction and again on every text change, with a flag that stops its
 * own rewrite from formatting again.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using Java.Lang;
using System;

namespace Dranono.Mobile.Droid.Controls
{
    public class UnderlineTextView : TextView
    {
        private bool _formattingText;

        public UnderlineTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public UnderlineTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            FormatText();
            TextChanged += UnderlineTextView_TextChanged;
        }

        private void UnderlineTextView_TextChanged(object sender, TextChangedEventArgs e)
        {
            // FormatText sets the text, which raises TextChanged again; this flag ends that nested
            // call.
            if(_formattingText)
            {
                return;
            }

            _formattingText = true;
            FormatText();
            _formattingText = false;
        }

        private void FormatText()
        {
            string text = Text;
            int endIndex = -1;
            int startIndex = Text.IndexOf("__", StringComparison.Ordinal);

            if (startIndex > -1)
            {
                // Search starts past the whole opening marker, so "___" is not read as two markers.
                endIndex = Text.IndexOf("__", startIndex + 2, StringComparison.Ordinal);

                if (endIndex > -1)
                {
                    // Replace removes every "__", not only the first pair; with only one marker
                    // the text is left unchanged.
                    text = Text.Replace("__", string.Empty);
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                SpannableString spannedText = new SpannableString(text);

                if (endIndex > -1)
                {
                    // Removing the opening marker moves the closing one two places left. Example:
                    // "a__bc__d" has start 1 and end 5, giving "abcd" with "bc" underlined from 1
                    // to 3.
                    spannedText.SetSpan(new UnderlineSpan(), startIndex, endIndex - 2, 0);
                }

                TextFormatted = spannedText;
            }
            else
            {
                Text = string.Empty;
            }
        }
    }
}
