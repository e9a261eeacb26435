/*
 * Text view that cuts long text to three lines and ends it with a styled label read from the
 * ellipsisText attribute. With the two-argument constructor, each text change calls ApplyEllipsis.
 * That method waits for layout, trims the text so the label fits at the end of the third line,
 * then colours and underlines the label. A flag stops the reformatted text it writes from starting
 * the trimming again.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Dranono.Mobile.Droid.Extensions;
using Android.Text;
using Java.Lang;
using Xamarin.Essentials;
using AndroidX.Core.Content;
using Android.Text.Style;

namespace Dranono.Mobile.Droid.Controls
{
    public class TextViewEllipsis : TextView
    {
        private string _ellipsisText = string.Empty;
        private bool _isSettingEllipsis;

        public TextViewEllipsis(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            TextChanged += ExpandedTextView_TextChanged;
            ApplyStyledAttributes(context, attrs);
        }

        public TextViewEllipsis(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
        }

        private void ExpandedTextView_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isSettingEllipsis) return;
            ApplyEllipsis();
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var typedArray = context
                .Theme
                .ObtainStyledAttributes(attrs, Resource.Styleable.TextViewEllipsis, 0, 0);

            EllipsisText = typedArray.GetString(Resource.Styleable.TextViewEllipsis_ellipsisText);
        }

        public void ApplyEllipsis()
        {
            // Without a label nothing is trimmed, so the text keeps its full length.
            if (string.IsNullOrWhiteSpace(EllipsisText)) return;
            
            // Posting defers the work until after layout, when LineCount and Layout reflect the
            // current text.
            Post(new Action(() =>
            {
                if (LineCount > 3)
                {
                    SetMaxLines(3);
                    var suffix = $" {EllipsisText}";
                    // Leaves room for "..." and the suffix before the end of the third line. With
                    // label "more" (suffix length 5) and a visible end of 120, index is 112, and
                    // the new text is 112 characters plus "... more", 120 in all.
                    var index = Layout.GetLineVisibleEnd(2) - suffix.Length - 3;
                    // When the label is too long to fit, only the three-line limit applies and the
                    // text itself is left unchanged.
                    if (index >= 0)
                    {
                        var modifiedString = $"{Text[..index]}...{suffix}";
                        var spannableString = new SpannableString(modifiedString);
                        // The spans start at the first place the label appears in the new text.
                        var ellipsisStart = modifiedString.IndexOf(EllipsisText);
                        var color = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.purple_primary);
                        
                        spannableString.SetSpan(
                            new UnderlineSpan(),
                            ellipsisStart,
                            ellipsisStart + EllipsisText.Length,
                            SpanTypes.ExclusiveExclusive);

                        spannableString.SetSpan(
                            new StyleSpan(TypefaceStyle.Normal),
                            ellipsisStart,
                            ellipsisStart + EllipsisText.Length,
                            SpanTypes.ExclusiveExclusive);

                        spannableString.SetSpan(
                            new ForegroundColorSpan(new Color(color)),
                            ellipsisStart,
                            ellipsisStart + EllipsisText.Length,
                            SpanTypes.ExclusiveExclusive);

                        // Setting TextFormatted raises TextChanged again; that pass is skipped.
                        _isSettingEllipsis = true;
                        try
                        {
                            TextFormatted = spannableString;
                        }
                        finally
                        {
                            _isSettingEllipsis = false;
                        }
                    }
                }
            }));
        }

        public string EllipsisText
        {
            get => _ellipsisText;
            set => _ellipsisText = value;
        }
    }
}
