/*
 * A labeled dropdown with validation feedback: it wraps an MvxSpinner from an inflated layout,
 * together with a title label and a validation message label. Initialize binds the views, clears
 * both labels, hooks the spinner's selection event and then applies XML attributes, so attribute
 * values overwrite the empty defaults. IsValid drives both the message label and the spinner
 * background, while ValidationIsVisible and DynamicValidationMessageIsVisible choose how an
 * invalid state is shown. Items are IntegerValuePair values, exposed through ItemsSource and
 * SelectedItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Services.Common.Models;

namespace Dranono.Mobile.Droid.Controls
{
    public class ValidatableSpinner : LinearLayout
    {
        private TextView _lblTitle;
        private TextView _lblValidationMessage;
        private bool _titleIsVisible;
        private bool _validationIsVisible;
        private bool _dynamicValidationMessageIsVisible;
        /// <summary>
        /// Starts false, so until IsValid is assigned the control counts as invalid and a shown
        /// validation message is visible.
        /// </summary>
        private bool _isValid;
        /// <summary>
        /// Raised with this control as the sender, not the inner spinner, each time the spinner
        /// reports an item selection.
        /// </summary>
        public event EventHandler SelectedItemChanged;

        public ValidatableSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public ValidatableSpinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            var view = Inflate(Context, Resource.Layout.number_picker_spinner, this);
            Spinner = view.FindViewById<MvvmCross.Platforms.Android.Binding.Views.MvxSpinner>(Resource.Id.spinner);
            _lblTitle = view.FindViewById<TextView>(Resource.Id.textView);
            _lblValidationMessage = view.FindViewById<TextView>(Resource.Id.invalidTextView);
            Title = string.Empty;
            InvalidText = string.Empty;
            Spinner.ItemSelected += OnItemSelected;
            ApplyStyledAttributes(context, attrs);
        }

        private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            SelectedItemChanged?.Invoke(this, new EventArgs());
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var attributes = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ValidatableSpinner, 0, 0);
            Title = attributes.GetString(Resource.Styleable.ValidatableSpinner_android_title);
            TitleIsVisible = attributes.GetBoolean(Resource.Styleable.ValidatableSpinner_android_titleIsVisible, true);
            InvalidText = attributes.GetString(Resource.Styleable.ValidatableSpinner_android_invalidText);
            // Order matters here: ValidationIsVisible is applied before
            // DynamicValidationMessageIsVisible, so a true dynamic flag can switch static
            // validation off afterwards. By default the title and validation are shown and dynamic
            // mode is off.
            ValidationIsVisible = attributes.GetBoolean(Resource.Styleable.ValidatableSpinner_android_validationIsVisible, true);
            DynamicValidationMessageIsVisible = attributes.GetBoolean(Resource.Styleable.ValidatableSpinner_android_dynamicValidationMessageIsVisible, false);
        }

        public MvvmCross.Platforms.Android.Binding.Views.MvxSpinner Spinner { get; private set; }

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                // The inner spinner is toggled too, because changing Enabled on this layout alone
                // does not change its children.
                Spinner.Enabled = value;
                base.Enabled = value;
            }
        }

        public string Title
        {
            get => _lblTitle.Text;
            set => _lblTitle.Text = value;
        }

        public bool TitleIsVisible
        {
            get => _titleIsVisible;
            set
            {
                _titleIsVisible = value;
                _lblTitle.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool ValidationIsVisible
        {
            get => _validationIsVisible;
            set
            {
                _validationIsVisible = value;
                // This gives three states: Gone when validation is off; otherwise Invisible when
                // valid, which keeps the label's space, or Visible when invalid.
                _lblValidationMessage.Visibility = value ? (_isValid ? ViewStates.Invisible : ViewStates.Visible) : ViewStates.Gone;
            }
        }

        public bool DynamicValidationMessageIsVisible
        {
            get => _dynamicValidationMessageIsVisible;
            set
            {
                _dynamicValidationMessageIsVisible = value;
                // Turning dynamic mode on switches static validation off, which sets the label to
                // Gone. Turning dynamic mode off again does not restore static validation.
                if (_dynamicValidationMessageIsVisible) ValidationIsVisible = false;
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                // Static mode hides a valid message with Invisible and keeps its space, while
                // dynamic mode uses Gone, so the space appears only while invalid. If both flags
                // are true, the dynamic line runs second and wins. With neither flag set, only the
                // background changes.
                if (ValidationIsVisible) _lblValidationMessage.Visibility = value ? ViewStates.Invisible : ViewStates.Visible;
                if (DynamicValidationMessageIsVisible) _lblValidationMessage.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
                UpdateBackground();
            }
        }

        public string InvalidText
        {
            get => _lblValidationMessage.Text;
            set => _lblValidationMessage.Text = value;
        }

        public IList<IntegerValuePair> ItemsSource 
        {
            // The cast requires the spinner's source to be an IList of IntegerValuePair or null;
            // any other collection assigned directly to Spinner makes this getter throw.
            get => (IList<IntegerValuePair>)Spinner.ItemsSource;
            set => Spinner.ItemsSource = (IEnumerable)value;
        }

        public IntegerValuePair SelectedItem
        {
            get
            {
                var items = ItemsSource;
                var position = Spinner.SelectedItemPosition;
                // Returns null when there is no source, when nothing is selected (position -1), or
                // when the position is at or beyond Count.
                if (items == null || position < 0 || position >= items.Count) return null;
                return items[position];
            }
            set
            {
                var items = ItemsSource;
                if (items == null) return;
                // Items are matched by IndexOf's equality. A value not in the list, or a null
                // source, leaves the selection unchanged.
                var index = items.IndexOf(value);
                if (index >= 0) Spinner.SetSelection(index);
            }
        }

        /// <summary>
        /// Called only from the IsValid setter, so the background shows the last assigned validity;
        /// before any assignment the spinner keeps the layout's drawable.
        /// </summary>
        private void UpdateBackground()
        {
            if (IsValid)
            {
                Spinner.SetBackgroundResource(Resource.Drawable.spinner_bg);
            }
            else
            {
                Spinner.SetBackgroundResource(Resource.Drawable.spinner_bg_invalid);
            }
        }
    }
}
