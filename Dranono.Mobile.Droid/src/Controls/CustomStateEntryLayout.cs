/*
 * A LinearLayout that inflates an entry layout holding a text box, a right icon button and a
 * show/hide button, and restyles itself as text, focus or validity change. SetStateStyles picks
 * the right icon and the text color, then calls RefreshDrawableState so OnCreateDrawableState adds
 * the custom invalid, invalid-focused, focused and disabled states. Validity starts true. The two
 * button visibility flags live in fields and take effect when their property setters run.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dranono.Mobile.Droid.Controls
{
    public class CustomStateEntryLayout : LinearLayout
    {
        public EditText TextEntry;
        public ImageButton RightIconButton;
        Button ObscureTextButton;
        bool _rightButtonIsVisible;
        bool _obscureTextButtonIsVisible;

        public CustomStateEntryLayout(Context context) : base(context)
        {
            Initialize(context);
        }

        public CustomStateEntryLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public CustomStateEntryLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// The handle constructor skips Initialize and leaves the child views unset, which the null
        /// checks in SetObscureTextButton, SetIconSource, OnCreateDrawableState and Dispose allow
        /// for.
        /// </summary>
        protected CustomStateEntryLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void Initialize(Context context)
        {
            // Validity starts true so the entry shows no error until SetIsValid says otherwise.
            IsValid = true;
            View view = InflateView(context);
            FindViews(view);
        }

        View InflateView(Context context)
        {
            // Inflating with this as the root attaches the layout to the control and returns the
            // control itself, so FindViews searches inside it.
            return LayoutInflater.From(context).Inflate(Resource.Layout.ui_base_custom_entry_layout, this);
        }

        void FindViews(View view)
        {
            TextEntry = view.FindViewById<EditText>(Resource.Id.custom_entry_text_entry);
            TextEntry.TextChanged += TextEntry_TextChanged;
            TextEntry.FocusChange += TextEntry_FocusChange;

            RightIconButton = view.FindViewById<ImageButton>(Resource.Id.custom_entry_right_icon);
            RightIconButton.Click += RightIconButton_Click;

            ObscureTextButton = view.FindViewById<Button>(Resource.Id.custom_entry_obscure_text);
            // At this point the visibility flag is still false, so the show/hide button starts
            // Gone until ObscureTextButtonIsVisible is set.
            SetObscureTextButton();
            ObscureTextButton.Click += ObscureTextButton_Click;
        }

        void TextEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            SetStateStyles();
        }

        void TextEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            SetStateStyles();
        }

        void RightIconButton_Click(object sender, EventArgs e)
        {
            // Text is cleared when there is text and the entry is either focused or valid, the
            // same cases where SetIconSource shows the clear icon. Otherwise the tap focuses the
            // entry; for example, unfocused invalid text "abc" shows the alert icon, so a tap
            // focuses instead of clearing.
            if ((TextEntry.IsFocused && TextEntry.Text.Length > 0) ||
                (TextEntry.Text.Length > 0 && IsValid))
            {
                TextEntry.Text = "";
            }
            else
            {
                TextEntry.RequestFocus();
            }
        }

        void ObscureTextButton_Click(object sender, EventArgs e)
        {
            // The selection is saved here and restored after the InputType change so the cursor
            // keeps its place.
            int selectionStart = TextEntry.SelectionStart;
            int selectionEnd = TextEntry.SelectionEnd;

            // The button label doubles as the state: "SHOW" switches to visible-password input,
            // "HIDE" back to password. Any other label leaves the input type unchanged.
            if (ObscureTextButton.Text == "SHOW")
            {
                ObscureTextButton.Text = "HIDE";
                TextEntry.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
            }
            else if (ObscureTextButton.Text == "HIDE")
            {
                ObscureTextButton.Text = "SHOW";
                TextEntry.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            }

            TextEntry.SetSelection(selectionStart, selectionEnd);
        }

        void SetObscureTextButton()
        {
            if (ObscureTextButton != null)
            {
                // Each time the button is made visible, its label goes back to "SHOW".
                ObscureTextButton.Visibility = _obscureTextButtonIsVisible ? ViewStates.Visible : ViewStates.Gone;

                if (ObscureTextButton.Visibility == ViewStates.Gone)
                {
                    return;
                }
                ObscureTextButton.Text = "SHOW";
            }
        }

        void SetStateStyles()
        {
            SetIconSource();
            SetTextColor();
            // RefreshDrawableState makes Android call OnCreateDrawableState again, so the custom
            // states follow the new focus and validity.
            this.RefreshDrawableState();
        }

        void SetIconSource()
        {
            if (RightIconButton != null)
            {
                // Enabled and visibility are reset first because the last branch turns them off;
                // without this the button would stay hidden once text is entered again.
                RightIconButton.Enabled = true;
                RightIconButton.Visibility = _rightButtonIsVisible ? ViewStates.Visible : ViewStates.Gone;

                if (RightIconButton.Visibility == ViewStates.Gone)
                {
                    return;
                }
                // Focused with text, or valid and unfocused with text, shows the clear icon.
                // Invalid otherwise shows the alert icon. Valid and empty hides the button but
                // keeps its space. Example: invalid, focused, "x" takes the first branch and shows
                // clear, not alert.
                if (TextEntry.IsFocused && TextEntry.Text.Length > 0)
                {
                    RightIconButton.SetImageResource(Resource.Drawable.input_clear);
                }
                else if (IsValid && !TextEntry.IsFocused && TextEntry.Text.Length > 0)
                {
                    RightIconButton.SetImageResource(Resource.Drawable.input_clear);
                }
                else if (!IsValid)
                {
                    RightIconButton.SetImageResource(Resource.Drawable.input_alert);
                }
                else
                {
                    RightIconButton.Enabled = false;
                    RightIconButton.Visibility = ViewStates.Invisible;
                }
            }
        }

        protected override int[] OnCreateDrawableState(int extraSpace)
        {
            // Extra slots are requested for the custom states; MergeDrawableStates writes them
            // into the array's free slots.
            var drawableState = base.OnCreateDrawableState(extraSpace + 2);
            // With the `?.` comparisons a null TextEntry matches neither true nor false, so no
            // focus or disabled state is added. Focused and invalid adds both invalid-focused and
            // focused.
            if (TextEntry?.IsFocused == false && !IsValid)
            {
                MergeDrawableStates(drawableState, STATE_INVALID);
            }
            if (TextEntry?.IsFocused == true && !IsValid)
            {
                MergeDrawableStates(drawableState, STATE_INVALIDFOCUSED);
            }
            if (TextEntry?.IsFocused == true)
            {
                MergeDrawableStates(drawableState, STATE_FOCUSED);
            }
            if (TextEntry?.Enabled == false)
            {
                MergeDrawableStates(drawableState, STATE_DISABLED);
            }
            return drawableState;
        }

        public bool IsValid { get; set; }

        /// <summary>
        /// MergeDrawableStates takes an array, so each custom attribute sits in its own one-element
        /// array.
        /// </summary>
        private static readonly int[] STATE_DISABLED = { Resource.Attribute.state_disabled };
        private static readonly int[] STATE_INVALID = { Resource.Attribute.state_invalid };
        private static readonly int[] STATE_INVALIDFOCUSED = { Resource.Attribute.state_invalidfocused };
        private static readonly int[] STATE_FOCUSED = { Resource.Attribute.state_focused };

        /// <summary>
        /// Setting IsValid directly does not restyle; this method also runs SetStateStyles.
        /// </summary>
        public void SetIsValid(bool isValid)
        {
            IsValid = isValid;
            SetStateStyles();
        }

        void SetTextColor()
        {
            if (IsValid)
            {
                // The color resource is read as a string and parsed with Color.ParseColor.
                var colorStrTrailingText = Resources.GetString(Resource.Color.colorBlack);
                TextEntry.SetTextColor(Android.Graphics.Color.ParseColor(colorStrTrailingText));
            }
            else
            {
                var colorRed = Resources.GetString(Resource.Color.colorAlert);
                TextEntry.SetTextColor(Android.Graphics.Color.ParseColor(colorRed));
            }
        }

        /// <summary>
        /// On managed disposal the handlers attached in FindViews are removed from the child views.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (TextEntry != null)
                {
                    TextEntry.TextChanged -= TextEntry_TextChanged;
                    TextEntry.FocusChange -= TextEntry_FocusChange;
                }
                if (RightIconButton != null)
                {
                    RightIconButton.Click -= RightIconButton_Click;
                }
                if(ObscureTextButton != null)
                {
                    ObscureTextButton.Click -= ObscureTextButton_Click;
                }
            }
            base.Dispose(disposing);
        }

        public bool RightButtonIsVisible
        {
            get
            {
                return _rightButtonIsVisible;
            }
            set
            {
                _rightButtonIsVisible = value;
                // The setter reapplies the icon at once instead of waiting for the next text or
                // focus change.
                SetIconSource();
            }
        }

        public bool ObscureTextButtonIsVisible
        {
            get
            {
                return _obscureTextButtonIsVisible;
            }
            set
            {
                _obscureTextButtonIsVisible = value;
                // The setter reapplies visibility at once and resets the label to "SHOW" when the
                // button is shown.
                SetObscureTextButton();
            }
        }
    }
}
