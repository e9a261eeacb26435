/*
 * A labelled spinner with validation feedback. It inflates a title, a subtitle, an invalid-message
 * label and an MvxSpinner of StringKeyValuePair items, and forwards each spinner selection as a
 * SelectedItemChanged event. The invalid label shows only when ValidationIsVisible is true and
 * IsValid is false. Setting IsValid also swaps the spinner background between the valid and
 * invalid drawables. SelectedItem converts between items and spinner positions through
 * ItemsSource.
 */
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platforms.Android.Binding.Views;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Droid.Controls
{
    public class ValidatableStringPairSpinner : LinearLayout
    {
        private TextView _entryTitleTextView;
        private TextView _subtitleTextView;
        private TextView _InvalidTextView;
        private bool _titleIsVisible;
        private bool _validationIsVisible;
        /// <summary>
        /// This starts false, so until IsValid is set the control counts as invalid.
        /// </summary>
        private bool _isValid;

        /// <summary>
        /// The event carries no item; handlers read SelectedItem to get the new value.
        /// </summary>
        public event System.EventHandler SelectedItemChanged;

        public ValidatableStringPairSpinner(Context context) : base(context)
        {
            Initialize();
        }

        public ValidatableStringPairSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.main_view_validatable_stringpair_spinner, this);
            _entryTitleTextView = view.FindViewById<TextView>(Resource.Id.lbl_title);
            _subtitleTextView = view.FindViewById<TextView>(Resource.Id.lbl_subtitle);
            _InvalidTextView = view.FindViewById<TextView>(Resource.Id.lbl_invalid_info);
            // Spinner is filled here, before any property that reads ItemsSource or the selection
            // is used.
            Spinner = view.FindViewById<MvxSpinner>(Resource.Id.validatable_stringpair_spinner_control);
            Spinner.ItemSelected += SpinnerItemSelected;
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            TypedArray styledAttributes =
                context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ValidatableStringPairSpinner, 0, 0);
            // Each value goes through its property setter, so the visibility rules run during
            // inflation too.
            Title = styledAttributes.GetString(Resource.Styleable.ValidatableStringPairSpinner_title);
            SubtitleText = styledAttributes.GetString(Resource.Styleable.ValidatableStringPairSpinner_subtitle);
            TitleIsVisible = styledAttributes.GetBoolean(Resource.Styleable.ValidatableStringPairSpinner_titleVisible, true);
            InvalidText = styledAttributes.GetString(Resource.Styleable.ValidatableStringPairSpinner_invalidText);
            // This defaults to true while _isValid is still false, so after XML inflation the
            // invalid label is visible until IsValid is set to true. The background is untouched
            // until IsValid is first set.
            ValidationIsVisible = styledAttributes.GetBoolean(Resource.Styleable.ValidatableStringPairSpinner_invalidVisible, true);
        }

        private void SpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            SelectedItemChanged?.Invoke(this, new System.EventArgs());
        }

        public class ValidatableStringPairSpinnerSelectedItemBinding : MvxWithEventPropertyInfoTargetBinding
        {
            public ValidatableStringPairSpinnerSelectedItemBinding(object target, System.Reflection.PropertyInfo targetPropertyInfo) : base(target, targetPropertyInfo)
            {
            }

            /// <summary>
            /// The binding reports string as its target type.
            /// </summary>
            public override System.Type TargetType => typeof(string);
        }

        public MvxSpinner Spinner { get; private set; }

        public string Title
        {
            get => _entryTitleTextView.Text;
            set => _entryTitleTextView.Text = value;
        }

        public string SubtitleText
        {
            get => _subtitleTextView.Text;
            set => _subtitleTextView.Text = value;
        }

        public bool TitleIsVisible
        {
            get => _titleIsVisible;
            set
            {
                _titleIsVisible = value;
                _entryTitleTextView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool ValidationIsVisible
        {
            get => _validationIsVisible;
            set
            {
                _validationIsVisible = value;
                // Both conditions are needed; for example, true with _isValid true still gives
                // Gone.
                _InvalidTextView.Visibility = value && !_isValid ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public string InvalidText
        {
            get => _InvalidTextView.Text;
            set => _InvalidTextView.Text = value;
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;

                // When validation is hidden, the label's visibility is left as it is.
                if (ValidationIsVisible)
                {
                    _InvalidTextView.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
                }

                // The background changes whether or not validation is visible.
                UpdateStyling();
            }
        }

        public IList<StringKeyValuePair> ItemsSource 
        {
            // The cast expects the spinner's source to be an IList of StringKeyValuePair, which
            // holds when it was set through this property.
            get => (IList<StringKeyValuePair>) Spinner.ItemsSource;
            set => Spinner.ItemsSource = value;
        }

        public StringKeyValuePair SelectedItem
        {
            // This requires a non-null source and a selected position inside the list.
            get => ItemsSource[Spinner.SelectedItemPosition];
            set
            {
                if (ItemsSource == null) return;
                // IndexOf uses the item's equality. With items A, B and C, setting B gives index 1
                // and selects it, while an item not in the list gives -1 and leaves the selection
                // unchanged.
                var index = ItemsSource.IndexOf(value);
                if (index >= 0)
                {
                    Spinner.SetSelection(index);
                }
            }
        }

        private void UpdateStyling()
        {
            if (IsValid)
            {
                // Only the background drawable changes; the spinner's items and selection are
                // untouched.
                Spinner.SetBackgroundResource(Resource.Drawable.validatable_stringpair_spinner_valid);
            }
            else
            {
                Spinner.SetBackgroundResource(Resource.Drawable.validatable_stringpair_spinner_invalid);
            }
        }
    }
}
