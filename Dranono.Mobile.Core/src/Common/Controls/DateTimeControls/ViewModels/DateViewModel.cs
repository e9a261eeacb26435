/*
 * Holds the state of one day cell in the multi-column date picker and turns that state into the
 * ItemBackColor and ItemForeColor that the base class exposes. Setting FullDate derives the
 * day-number label and the automation id. Each of IsAvailable, IsSelected, IsHighlighted and
 * IsCurrentDay re-runs SetItemColor, which always reads all of the flags together. The colors
 * therefore depend only on the final flag values and not on the order they were set in.
 */
using Dranono.Mobile.Core.Common.Controls.MultiColumnViewControl.ViewModels;
using System;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Controls.DateTimeControls.ViewModels
{
    public class DateViewModel : BaseMultiColumnViewModel
    {
        private DateTime _fullDate;
        private string _displayText;
        private bool _isAvailable;
        private bool _selected;
        private bool _isHighlighted;
        private string _availablilityText;

        public bool _isCurrentDay;
        private string _pickerAutomationId;

        public DateTime FullDate
        {
            get { return _fullDate; }
            set
            {
                // The guard means that assigning the same date again leaves DisplayText and
                // PickerAutomationId as they are.
                if (_fullDate != value)
                {
                    RaiseAndUpdate(ref _fullDate, value);
                    // Day runs from 1 to 31 and is converted without padding, so the 7th of a
                    // month shows "7" and not "07".
                    DisplayText = _fullDate.Day.ToString();
                    PickerAutomationId = "DateLabelId";
                }
            }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set { RaiseAndUpdate(ref _displayText, value); }
        }

        public bool IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                if (_isAvailable != value)
                {
                    RaiseAndUpdate(ref _isAvailable, value);
                }

                // This runs outside the change guard, so assigning an unchanged value still
                // recomputes the colors from the other flags.
                SetItemColor();
            }
        }

        public bool IsSelected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    RaiseAndUpdate(ref _selected, value);
                }

                SetItemColor();
            }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                if (_isHighlighted != value)
                {
                    RaiseAndUpdate(ref _isHighlighted, value);
                }

                SetItemColor();
            }
        }

        /// <summary>
        /// This is a constant false, so a binding to it never shows the text, whatever
        /// AvailabilityText holds.
        /// </summary>
        public bool ShowAvailabilityText => false;

        public bool ShowSlotUnavailableLabel => false;

        public string AvailabilityText
        {
            get { return _availablilityText; }
            set
            {
                if (_availablilityText != value)
                {
                    RaiseAndUpdate(ref _availablilityText, value);
                }
            }
        }

        public bool IsCurrentDay
        {
            get { return _isCurrentDay; }
            set
            {
                if (_isCurrentDay != value)
                {
                    RaiseAndUpdate(ref _isCurrentDay, value);
                    // Unlike the other flags, IsCurrentDay recomputes the colors only when its
                    // value actually changes.
                    SetItemColor();
                }
            }
        }

        /// <summary>
        /// For the background, highlighted wins over selected, which wins over the plain #FFFFFF.
        /// For the foreground, highlighted or selected gives #FFFFFF, and otherwise availability
        /// and the current day decide. For example, a current day that is unavailable and not
        /// selected gets a #FFFFFF background with a #62C390 foreground.
        /// </summary>
        private void SetItemColor()
        {
            ItemBackColor = IsHighlighted
                ? Color.FromHex("#2196F7")
                : IsSelected ? Color.FromHex("#550066") : Color.FromHex("#FFFFFF");

            if (IsHighlighted || IsSelected)
            {
                ItemForeColor = Color.FromHex("#FFFFFF");
            }
            else if ((!_isAvailable && !IsCurrentDay))
            {
                ItemForeColor = Color.FromHex("#B3B3B3");
            }
            else if (!_isAvailable && IsCurrentDay)
            {
                ItemForeColor = Color.FromHex("#62C390");
            }
            else
            {
                ItemForeColor = Color.FromHex("#550066");
            }
        }

        public string PickerAutomationId
        {
            get { return _pickerAutomationId; }
            set { RaiseAndUpdate(ref _pickerAutomationId, value); }
        }
    }
}
