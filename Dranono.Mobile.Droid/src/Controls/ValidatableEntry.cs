/*
 * A compound Android input control that inflates a title, subtitle, custom entry layout and
 * validation message into itself, then configures the inner text entry from XML styled attributes.
 * Typing flows from the entry's TextChanged event into EntryText, which raises PropertyChanged so
 * bindings can observe the text, IsValid and InvalidText. The placeholder is written into the
 * entry as real grey text and cleared on a focus change. IsValid, ValidationIsVisible and
 * DynamicValidationMessageIsVisible share the invalid-message view, and whichever setter runs last
 * decides its visibility.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using MvvmCross.Commands;
using Dranono.Mobile.Droid.Controls.Listeners;
using Dranono.Mobile.Shared.Common.Helpers;
using AfterTextChangedEventArgs = Android.Text.AfterTextChangedEventArgs;

namespace Dranono.Mobile.Droid.Controls
{
    public class ValidatableEntry : LinearLayout, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private TextView _titleTextView;
        private TextView _subTitleTextView;
        private CustomStateEntryLayout _entryLayout;
        private TextView _invalidTextView;
        private string _entryText;
        private string _placeholder;
        private bool _titleIsVisible;
        private string _subTitleText;
        private bool _validationIsVisible;
        private bool _dynamicValidationMessageIsVisible;
        private bool _isValid;
        private string _invalidText;

        /// <summary>
        /// The order is required: ApplyStyledAttributes sets properties that dereference the views,
        /// so FindViews must run first or those setters would throw.
        /// </summary>
        public ValidatableEntry(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = InflateView(context);
            FindViews(view);
            ApplyStyledAttributes(context, attrs);
        }

        private View InflateView(Context context)
        {
            // Inflating with this control as root attaches the layout's children to it and returns
            // the control itself, so FindViews searches this control's own tree.
            return LayoutInflater.From(context).Inflate(Resource.Layout.view_layout_validatable_entry, this);
        }

        private void FindViews(View layout)
        {
            _titleTextView = layout.FindViewById<TextView>(Resource.Id.trmg_tv_entry_title);
            _subTitleTextView = layout.FindViewById<TextView>(Resource.Id.trmg_tv_hint);
            _entryLayout = layout.FindViewById<CustomStateEntryLayout>(Resource.Id.trmg_rl_entry_layout);
            // Every edit passes through UserTextEntry_TextChanged into EntryText, which keeps the
            // bound value in step with what is shown.
            _entryLayout.TextEntry.TextChanged += UserTextEntry_TextChanged;
            _entryLayout.TextEntry.EditorAction += UserTextEntry_EditorAction;
            _entryLayout.TextEntry.FocusChange += UserTextEntry_FocusChange;
            _invalidTextView = layout.FindViewById<TextView>(Resource.Id.trmg_tv_invalid_message);
        }

        /// <summary>
        /// Removes every match of the helper's whitespace regex from the text. For example, "ab c"
        /// becomes "abc" and the cursor moves to position 3. If nothing is left, the grey
        /// placeholder is shown again.
        /// </summary>
        private void UserTextEntry_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var sanitized = RegexHelper.RemoveWhiteSpacesRegex.Replace(e.Editable.ToString(), string.Empty);
            // Writing Text back raises AfterTextChanged again, and this comparison makes that
            // second pass do nothing, which stops the recursion.
            if (!e.Editable.ToString().Equals(sanitized))
            {
                _entryLayout.TextEntry.Text = sanitized;
                // Replacing Text moves the cursor, so it is put back at the end of the sanitized
                // text.
                _entryLayout.TextEntry.SetSelection(sanitized.Length);
                _entryLayout.TextEntry.SetTextColor(ContextCompat.GetColorStateList(Android.App.Application.Context,
                    Resource.Color.material_rbc_grey_darker));
                if (string.IsNullOrEmpty(_entryLayout.TextEntry.Text))
                {
                    _entryLayout.TextEntry.Text = Placeholder;
                    _entryLayout.TextEntry.SetTextColor(ContextCompat.GetColorStateList(Android.App.Application.Context,
                        Resource.Color.material_rbc_grey));
                }
            }
        }

        /// <summary>
        /// Runs the bound command if one is set, then leaves the event unhandled so the platform
        /// still applies its default behaviour for the IME action.
        /// </summary>
        private void UserTextEntry_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            TextEntryEditorCommand?.Execute();
            e.Handled = false;
        }

        private void UserTextEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // The setter compares against the entry's current text, so this assignment does not
            // write the same text back into the entry.
            EntryText = e.Text.ToString();
        }

        private void UserTextEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // The right button follows focus only when it is allowed and the entry layout reports
            // valid. It is shown when focus is gained and hidden when it is lost.
            if(ShouldRightButtonBeVisible && _entryLayout.IsValid)
            {
                _entryLayout.RightButtonIsVisible = e.HasFocus;
            }
            // This runs on both focus gain and focus loss. If the entry still holds the
            // placeholder, it is emptied and switched to the darker typing colour.
            if(EntryText.Equals(Placeholder))
            {
                EntryText = "";
                _entryLayout.TextEntry.SetTextColor(ContextCompat.GetColorStateList(Android.App.Application.Context,
                    Resource.Color.material_rbc_grey_darker));
            }
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ValidatableEntry, 0, 0);

            //Title
            var titleText = typedArray.GetString(Resource.Styleable.ValidatableEntry_labelText);
            _titleTextView.Text = titleText;
            
            //disable entry
            var disableEditableInput = typedArray.GetBoolean(
                Resource.Styleable.ValidatableEntry_disabledEditableInput, true);
           // The attribute defaults to true, and only an explicit false makes the entry
           // unfocusable.
           if(!disableEditableInput){
                _entryLayout.TextEntry.FocusableInTouchMode = false;
                _entryLayout.TextEntry.SetFocusable(ViewFocusability.NotFocusable);
                _entryLayout.TextEntry.ClearFocus();
            }
            
            //Filled/Placeholder text
            var placeholder = typedArray.GetString(Resource.Styleable.ValidatableEntry_android_text);
            // The Placeholder setter writes into the entry, which raises TextChanged, so EntryText
            // starts out equal to the placeholder.
            Placeholder = placeholder;

            //Hint text
            var hintText = typedArray.GetString(Resource.Styleable.ValidatableEntry_android_hint);
            _entryLayout.TextEntry.Hint = hintText;

            //Input type
            var inputType = typedArray.GetInt(Resource.Styleable.ValidatableEntry_android_inputType,0);
            // The raw attribute integer is cast directly, and 0 is used when the attribute is
            // absent.
            _entryLayout.TextEntry.InputType = (InputTypes) inputType;

            //Message Text
            var invalidText = typedArray.GetString(Resource.Styleable.ValidatableEntry_invalidMessageText);
            _invalidTextView.Text = invalidText;
            
            //Title label visiblity
            var titleIsVisible = typedArray.GetBoolean(Resource.Styleable.ValidatableEntry_isTitleVisible, true);
            TitleIsVisible = titleIsVisible;
            
            //Validation message visibility
            var validationMessageIsVisible = typedArray.GetBoolean(Resource.Styleable.ValidatableEntry_validationMessageIsVisible, true);
            ValidationIsVisible = validationMessageIsVisible;

            //Sub title label
            var subTitleText = typedArray.GetString(Resource.Styleable.ValidatableEntry_subTitleText);
            SubTitleText = subTitleText;
            
            //capitalise all
            var capitalizeAll = typedArray.GetBoolean(Resource.Styleable.ValidatableEntry_capitalizeAll, false);
            if (capitalizeAll)
                _entryLayout.TextEntry.SetFilters(new IInputFilter[] { new InputFilterAllCaps()});

            var noWhiteSpaces = typedArray.GetBoolean(Resource.Styleable.ValidatableEntry_noWhiteSpaces,true);
            // The whitespace-stripping handler is attached only when noWhiteSpaces is explicitly
            // false, because the default is true.
            if (!noWhiteSpaces)
                _entryLayout.TextEntry.AfterTextChanged += UserTextEntry_AfterTextChanged;
            
            //ImeAction
            var imeOption = typedArray.GetInt(Resource.Styleable.ValidatableEntry_android_imeOptions, 0);
            _entryLayout.TextEntry.ImeOptions = (global::Android.Views.InputMethods.ImeAction) imeOption;

            var minLines = typedArray.GetInt(Resource.Styleable.ValidatableEntry_android_minLines, 1);
            // SetLines fixes the height at minLines lines, and SetMaxLines then caps growth. Both
            // default to 1.
            _entryLayout.TextEntry.SetLines(minLines);

            var maxLines = typedArray.GetInt(Resource.Styleable.ValidatableEntry_android_maxLines, 1);
            _entryLayout.TextEntry.SetMaxLines(maxLines);

            var maxLength = typedArray.GetInt(Resource.Styleable.ValidatableEntry_android_maxLength, 0);
            // A value of 0 means no length limit. Otherwise the length filter is added alongside
            // existing filters such as all-caps instead of replacing them.
            if (maxLength != 0)
            {
                var list = _entryLayout.TextEntry.GetFilters().ToList();
                list.Add(new InputFilterLengthFilter(maxLength));
                _entryLayout.TextEntry.SetFilters(list.ToArray());
            }

            var allowScroll = typedArray.GetBoolean(Resource.Styleable.ValidatableEntry_allowScroll, false);
            if (allowScroll)
            {
                _entryLayout.TextEntry.SetOnTouchListener(new EditTextScrollListener());
            }

            var shouldRightButtonBeVisible = typedArray.GetBoolean(
                Resource.Styleable.ValidatableEntry_shouldRightButtonBeVisible, true);
            ShouldRightButtonBeVisible = shouldRightButtonBeVisible;

            var obscureTextButtonIsVisible = typedArray.GetBoolean(
                Resource.Styleable.ValidatableEntry_enableObscureTextButton, false);
            _entryLayout.ObscureTextButtonIsVisible = obscureTextButtonIsVisible;

            var dynamicErrorMessage = typedArray.GetBoolean(
                Resource.Styleable.ValidatableEntry_dynamicValidationMessageIsVisible, false);;
            // This is applied last. When it is true it forces ValidationIsVisible to false,
            // overriding the validationMessageIsVisible attribute read earlier.
            DynamicValidationMessageIsVisible = dynamicErrorMessage;

        }
        
        /// <summary>
        /// Detaches the entry's event handlers when disposing, so the entry no longer calls back
        /// into this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_entryLayout?.TextEntry != null)
                {
                    _entryLayout.TextEntry.TextChanged -= UserTextEntry_TextChanged;
                    _entryLayout.TextEntry.AfterTextChanged -= UserTextEntry_AfterTextChanged;
                    _entryLayout.TextEntry.EditorAction -= UserTextEntry_EditorAction;

                }
            }

            base.Dispose(disposing);
        }

        public IMvxCommand TextEntryEditorCommand { get; set; }
        public bool ShouldRightButtonBeVisible { get; set; }

        public string EntryText
        {
            get { return _entryText; }
            set
            {
                // The stored value is trimmed, but the entry receives and is compared against the
                // untrimmed value. Typing "abc " stores "abc" while the entry keeps "abc ".
                // PropertyChanged is raised on every set, even when the value is unchanged.
                _entryText = value?.Trim();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EntryText)));
                if (!string.Equals(_entryLayout.TextEntry.Text, value))
                {
                    _entryLayout.TextEntry.Text = value;
                }
            }
        }

        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                _placeholder = value;
                // The placeholder is real text in grey, not a hint, so it raises TextChanged and
                // appears in EntryText until a focus change clears it.
                _entryLayout.TextEntry.Text = value;
                _entryLayout.TextEntry.SetTextColor(ContextCompat.GetColorStateList(Android.App.Application.Context,
                    Resource.Color.material_rbc_grey));
            }
        }

        public bool TitleIsVisible
        {
            get { return _titleIsVisible; }
            set
            {
                _titleIsVisible = value;
                // Gone removes the title from the layout rather than only hiding it.
                _titleTextView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public string SubTitleText
        {
            get { return _subTitleText; }
            set
            {
                _subTitleText = value;
                _subTitleTextView.Text = value;
                // The subtitle is collapsed whenever its text is null or empty.
                _subTitleTextView.Visibility = !string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool ValidationIsVisible
        {
            get { return _validationIsVisible; }
            set
            {
                _validationIsVisible = value;
                // Invisible keeps the message's space when the entry is valid, so the layout does
                // not jump as validity toggles. Gone is used only when validation messages are
                // switched off.
                _invalidTextView.Visibility = value ? (_isValid ? ViewStates.Invisible : ViewStates.Visible) : ViewStates.Gone;
            }
        }

        public bool DynamicValidationMessageIsVisible
        {
            get { return _dynamicValidationMessageIsVisible; }
            set
            {
                _dynamicValidationMessageIsVisible = value;
                if (_dynamicValidationMessageIsVisible)
                {
                    // Dynamic mode turns off the static mode first. The message is then shown or
                    // collapsed purely by this flag until the next IsValid assignment recalculates
                    // it.
                    ValidationIsVisible = false;
                }
                _invalidTextView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                // Passes validity to the entry layout, which also gates whether the focus handler
                // may show the right button.
                _entryLayout?.SetIsValid(value);
                
                if (ValidationIsVisible)
                {
                    _invalidTextView.Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                }
                else
                {
                    _invalidTextView.Visibility = ViewStates.Gone;
                }

                // Dynamic mode overrides the result of the branch above. For example, with IsValid
                // false and InvalidText empty the message is Gone, and with "Required" it is
                // Visible. A valid entry always collapses it.
                if (DynamicValidationMessageIsVisible)
                {
                    if (!IsValid)
                    {
                        _invalidTextView.Visibility = string.IsNullOrEmpty(InvalidText) ? ViewStates.Gone : ViewStates.Visible;
                    }
                    else
                    {
                        _invalidTextView.Visibility = ViewStates.Gone;
                    }
                }

                // Raised after the visibility has been updated, so listeners see the final view
                // state.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
            }
        }

        public string InvalidText
        {
            get { return _invalidText; }
            set
            {
                _invalidText = value;
                _invalidTextView.Text = value;
                // This setter does not change visibility, so in dynamic mode InvalidText should be
                // set before IsValid for the empty-text check to see it.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InvalidText)));
            }
        }

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                // The change is forwarded to the inner entry, and the drawable state is refreshed
                // so state-dependent backgrounds redraw for the enabled or disabled look.
                base.Enabled = value;
                _entryLayout.TextEntry.Enabled = value;
                _entryLayout.RefreshDrawableState();
            }
        }
    }
}
