/*
 * Collects a date of birth in three text fields, day, month and year, and checks it as the user
 * types or moves focus. Each text change and each focus change calls CanValidateDate and then
 * SetStateStyles. Partial input is range-checked field by field. Once all three fields are filled,
 * the text is parsed as a day/month/year date and checked against the 18-year minimum and
 * MinimumDate. IsValid drives the error text's visibility and the field styling. IsValid and
 * FullDate both raise PropertyChanged, and setting FullDate writes the three fields back.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Droid.Controls
{
    public class ValidatableDateEntry : LinearLayout, INotifyPropertyChanged
    {
        /// <summary>
        /// Used instead of the general format message when a full date fails to parse and the year
        /// is 1900 or earlier.
        /// </summary>
        private const string TooOldValidationErrorMessage = "Oops, we don’t think you’re this old! Please enter the correct values and try again.";
        private const string ValidationErrorMessage = "Please enter your date of birth in the correct format and try again";
        /// <summary>
        /// Lower bound for the year field in partial checks, and the cut-off for the too-old
        /// message.
        /// </summary>
        private const int EarlistYearOfBirth = 1900;
        private TextView _titleTextView;
        private TextView _subTitleTextView;
        private EditText _dateEditText;
        private EditText _monthEditText;
        private EditText _yearEditText;
        private TextView _invalidTextView;
        private bool _isValid;
        private DateTime? _fullDate;
        private string _subTitleText;
        private bool _validationIsVisible;

        /// <summary>
        /// Computed once when the control is created, so it is 100 years before that moment and
        /// does not move with each check; dates on or before it fail in ValidateEntry.
        /// </summary>
        public DateTime MinimumDate { get; set; } = DateTime.Now.AddYears(-100);

        /// <summary>
        /// Each assignment also shows or hides the error text at once, so every step of the
        /// validation path changes what the user sees.
        /// </summary>
        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;

                if (!IsValid)
                {
                    ValidationIsVisible = true;
                }
                else
                {
                    ValidationIsVisible = false;
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
            }
        }

        public DateTime? FullDate
        {
            get => _fullDate;
            set
            {
                // Only a different value is applied. Writing the three fields raises TextChanged
                // and reruns validation, which can assign the same date again; the check and the
                // early update of _fullDate turn that repeat into a no-op.
                if (value != _fullDate)
                {
                    _fullDate = value;
                    if (value.HasValue)
                    {
                        // The day and month are written as two digits and the year in full, so 5
                        // March 1990 becomes "05", "03" and "1990", the lengths that
                        // ValidateAsActualDate requires.
                        _dateEditText.Text = value.Value.ToString("dd", CultureInfo.CurrentCulture);
                        _monthEditText.Text = value.Value.ToString("MM", CultureInfo.CurrentCulture);
                        _yearEditText.Text = value.Value.Year.ToString();
                    }
                    else
                    {
                        _dateEditText.Text = string.Empty;
                        _monthEditText.Text = string.Empty;
                        _yearEditText.Text = string.Empty;
                    }
                    
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FullDate)));
                }
            }
        }
        public string SubTitleText
        {
            get => _subTitleText;
            set
            {
                _subTitleText = value;
                _subTitleTextView.Text = value;
                // A null or empty subtitle hides its view completely.
                _subTitleTextView.Visibility = !string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ValidationIsVisible
        {
            get => _validationIsVisible;
            set
            {
                _validationIsVisible = value;
                _invalidTextView.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public ValidatableDateEntry(Context context) : base(context)
        {
            Initialize();

            // The code-only constructor wires the handlers here because it never calls
            // ApplyStyledAttributes, which does that wiring for the XML constructor.
            _dateEditText.TextChanged += EntryEditText_TextChanged;
            _dateEditText.FocusChange += DateEditText_FocusChanged;
            _monthEditText.TextChanged += EntryEditText_TextChanged;
            _monthEditText.FocusChange += MonthEditText_FocusChanged;
            _yearEditText.TextChanged += EntryEditText_TextChanged;
            _yearEditText.FocusChange += YearEditText_FocusChanged;
        }

        public ValidatableDateEntry(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();

            ApplyStyledAttributes(context, attrs);
        }

        private void Initialize()
        {
            var view = Inflate(Context, Resource.Layout.control_validatable_date_entry, this);

            _titleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            _subTitleTextView = view.FindViewById<TextView>(Resource.Id.InvalidTextView);
            _dateEditText = view.FindViewById<EditText>(Resource.Id.DateEditText);
            _monthEditText = view.FindViewById<EditText>(Resource.Id.MonthEditText);
            _yearEditText = view.FindViewById<EditText>(Resource.Id.YearEditText);
            _invalidTextView = view.FindViewById<TextView>(Resource.Id.UnfocusedHelperTextView);
        }

        private void ApplyStyledAttributes(Context context, IAttributeSet attrs)
        {
            var typedArray = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ValidatableDateEntry, 0, 0);
            var titleText = typedArray.GetString(Resource.Styleable.ValidatableDateEntry_titleText);
            _titleTextView.Text = titleText;
            SubTitleText = typedArray.GetString(Resource.Styleable.ValidatableDateEntry_subTitleText);

            // Only the day gets a starting value from XML. It is set before the handlers below are
            // attached, so it does not trigger validation.
            _dateEditText.Text = typedArray.GetString(Resource.Styleable.ValidatableDateEntry_dayText);
            _dateEditText.TextChanged += EntryEditText_TextChanged;
            _dateEditText.FocusChange += DateEditText_FocusChanged;

            _monthEditText.TextChanged += EntryEditText_TextChanged;
            _monthEditText.FocusChange += MonthEditText_FocusChanged;

            _yearEditText.TextChanged += EntryEditText_TextChanged;
            _yearEditText.FocusChange += YearEditText_FocusChanged;

            _invalidTextView.Text = typedArray.GetString(Resource.Styleable.ValidatableDateEntry_invalidText);

            // Defaults to hidden so that no error appears before the user types.
            var validationIsVisible = typedArray.GetBoolean(Resource.Styleable.ValidatableDateEntry_validationIsVisible, false);
            ValidationIsVisible = validationIsVisible;
        }

        /// <summary>
        /// Runs on every edit in any of the three fields.
        /// </summary>
        private void EntryEditText_TextChanged(object sender, TextChangedEventArgs e)
        {
            CanValidateDate();
            SetStateStyles();
        }

        /// <summary>
        /// FocusChange fires both when the field gains focus and when it loses it, so padding and
        /// validation run in both cases.
        /// </summary>
        private void DateEditText_FocusChanged(object sender, FocusChangeEventArgs e)
        {
            //Pad out if only 1 digit
            if (_dateEditText.Text.Length == 1)
            {
                // Turns a single digit such as "7" into "07" to meet the two-character length the
                // full-date check needs. Assigning Text raises TextChanged, so validation also
                // runs from that event before the calls below.
                _dateEditText.Text = "0" + _dateEditText.Text;
            }
            else if (string.IsNullOrEmpty(_dateEditText.Text))
            {
                _dateEditText.Text = "";
            }

            CanValidateDate();
            SetStateStyles();
        }

        private void MonthEditText_FocusChanged(object sender, FocusChangeEventArgs e)
        {
            //Pad out if only 1 digit
            if (_monthEditText.Text.Length == 1)
            {
                _monthEditText.Text = "0" + _monthEditText.Text;
            }
            else if (string.IsNullOrEmpty(_monthEditText.Text))
            {
                _monthEditText.Text = "";
            }

            CanValidateDate();
            SetStateStyles();
        }

        private void YearEditText_FocusChanged(object sender, FocusChangeEventArgs e)
        {
            //Pad out if only 2 digit
            if (_yearEditText.Text.Length == 2)
            {
                // Two-digit years are read as 1900s, so "85" becomes "1985" and reaches the four
                // characters the full-date check needs.
                _yearEditText.Text = "19" + _yearEditText.Text;
            }
            else if (string.IsNullOrEmpty(_yearEditText.Text))
            {
                _yearEditText.Text = "";
            }

            CanValidateDate();
            SetStateStyles();
        }

        /// <summary>
        /// Sets IsValid to true first, which hides the message, and lets the checks below set it
        /// back to false. With all three fields filled it tries the full-date check. Any exception
        /// from that check, such as the parse failure for 31/02/1990, marks the entry invalid, with
        /// a message chosen by the year. If any field is empty, only the filled fields are
        /// range-checked.
        /// </summary>
        private void CanValidateDate()
        {
            IsValid = true;
            if (!string.IsNullOrEmpty(_dateEditText.Text) && !string.IsNullOrEmpty(_monthEditText.Text) && !string.IsNullOrEmpty(_yearEditText.Text))
            {
                try
                {
                    ValidateAsActualDate();
                }
                catch
                {
                    // A year of 1900 or earlier gets the too-old message even though the failure
                    // came from parsing, for example 30/02/1890.
                    if (int.TryParse(_yearEditText.Text, out var year) && year <= EarlistYearOfBirth)
                    {
                        _invalidTextView.Text = TooOldValidationErrorMessage;
                    }
                    else
                    {
                        _invalidTextView.Text = ValidationErrorMessage;
                    }

                    IsValid = false;
                    SetStateStyles();
                }

            }
            else
            {
                ValidateAsSimpleDateRange();
            }
        }

        private void ValidateAsActualDate()
        {
            // Parsing is tried only when the day and month have two characters and the year has
            // four. With other lengths nothing changes and IsValid stays true from
            // CanValidateDate.
            if (_dateEditText.Text.Length == 2 && _monthEditText.Text.Length == 2 && _yearEditText.Text.Length == 4)
            {
                // The fixed en-GB culture reads the string as day/month/year whatever the device
                // culture is. An impossible date such as 31/04/2000 throws, and the caller's catch
                // handles it.
                var parsedDate = DateTime.Parse($"{_dateEditText.Text}/{_monthEditText.Text}/{_yearEditText.Text} 00:00:00", new CultureInfo("en-GB"), DateTimeStyles.NoCurrentDateDefault);
                ValidateEntry(parsedDate);
            }
            else if (string.IsNullOrEmpty(_dateEditText.Text) && string.IsNullOrEmpty(_monthEditText.Text) && string.IsNullOrEmpty(_yearEditText.Text))
            {
                FullDate = null;
            }
        }

        /// <summary>
        /// Ranges are day 1–31, month 1–12 and year 1900 to the current year, and text that is not
        /// an integer fails too. Each later check runs only while the earlier ones passed, so a day
        /// of "32" stops the month and year checks.
        /// </summary>
        private void ValidateAsSimpleDateRange()
        {
            if (!string.IsNullOrEmpty(_dateEditText.Text))
            {
                CheckFieldForValueRange(_dateEditText, 1, 31);
            }
            if (IsValid && !string.IsNullOrEmpty(_monthEditText.Text))
            {
                CheckFieldForValueRange(_monthEditText, 1, 12);
            }
            if (IsValid && !string.IsNullOrEmpty(_yearEditText.Text))
            {
                // A year still being typed, such as "1", is below 1900 and is flagged at once
                // while another field is empty.
                CheckFieldForValueRange(_yearEditText, EarlistYearOfBirth, DateTime.Today.Year);
            }
        }

        private void CheckFieldForValueRange(EditText field, int lowerRange, int highRange)
        {
            if (!int.TryParse(field.Text, out int enteredValue) || (enteredValue < lowerRange || enteredValue > highRange))
            {
                IsValid = false;
                _invalidTextView.Text = ValidationErrorMessage;
            }
        }

        /// <summary>
        /// Applies the age rules in order, too young first and then too old, and stores the date in
        /// FullDate only when both pass. The date's short string in the current culture must also
        /// match RegexHelper.IsValidDate; a null date or a non-matching string gets the generic
        /// error.
        /// </summary>
        protected void ValidateEntry(DateTime? entryValue)
        {
            IsValid = true;
            if (entryValue.HasValue && RegexHelper.IsValidDate.IsMatch(entryValue.Value.ToShortDateString()))
            {
                // Rejects dates later than 18 years before now, so a birth date 10 years ago fails
                // here.
                if (entryValue > DateTime.Now.AddYears(-18) && entryValue >= MinimumDate)
                {
                    IsValid = false;
                    _invalidTextView.Text = "You have to be over the age of 18 to use our services.";
                    SetStateStyles();
                    return;
                }
                // On or before MinimumDate, which by default is 100 years before the control was
                // created.
                if (entryValue <= MinimumDate)
                {
                    IsValid = false;
                    _invalidTextView.Text = "You have exceeded the age limit.";
                    SetStateStyles();
                    return;
                }

                IsValid = true;
                _invalidTextView.Text = string.Empty;
                // Only dates that pass every rule reach FullDate; an invalid entry leaves FullDate
                // unchanged.
                FullDate = entryValue;
            }
            else
            {
                IsValid = false;
                _invalidTextView.Text = "Oops, something went wrong. Please make sure you’ve entered the correct values and try again.";
            }

            SetStateStyles();
        }

        private void SetStateStyles()
        {
            SetTextColor();
            SetBorderColor();
        }

        /// <summary>
        /// Each field gets its focused or unfocused background, switched to the error variants
        /// while IsValid is false, so the styling follows both focus and validity.
        /// </summary>
        private void SetBorderColor()
        {
            var foucsedState = Resource.Drawable.pb_input_field_focused_background;
            var unfocusedState = Resource.Drawable.pb_input_field_unfocused_background;

            if (!IsValid)
            {
                foucsedState = Resource.Drawable.pb_input_field_error_focused_background;
                unfocusedState = Resource.Drawable.pb_input_field_error_unfocused_background;
            }

            _dateEditText.SetBackgroundResource(_dateEditText.IsFocused ? foucsedState : unfocusedState);
            _monthEditText.SetBackgroundResource(_monthEditText.IsFocused ? foucsedState : unfocusedState);
            _yearEditText.SetBackgroundResource(_yearEditText.IsFocused ? foucsedState : unfocusedState);
        }

        /// <summary>
        /// Reads each colour resource as a string and parses it: gray800 while the entry is valid,
        /// the error text colour otherwise.
        /// </summary>
        private void SetTextColor()
        {
            if (IsValid)
            {
                var textBlack = Resources.GetString(Resource.Color.gray800);
                _dateEditText.SetTextColor(Color.ParseColor(textBlack));
                _monthEditText.SetTextColor(Color.ParseColor(textBlack));
                _yearEditText.SetTextColor(Color.ParseColor(textBlack));
            }
            else
            {
                var textError = Resources.GetString(Resource.Color.pb_input_field_error_text_color);
                _dateEditText.SetTextColor(Color.ParseColor(textError));
                _monthEditText.SetTextColor(Color.ParseColor(textError));
                _yearEditText.SetTextColor(Color.ParseColor(textError));
            }
        }
    }
}
