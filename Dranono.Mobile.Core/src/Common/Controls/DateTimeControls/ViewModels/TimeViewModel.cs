/*
 * Holds the state of one time-slot cell in the multi-column time picker and derives its label,
 * availability caption and three colors from that state. FromTime feeds DisplayText and the
 * automation ids. AvailabilityType and IsOriginalTime write AvailabilityText, and that setter may
 * then switch ShowAvailabilityText on. IsSelected, IsAvailable, IsOriginalTime and
 * AvailabilityType re-run SetItemColor. Call order matters: AvailabilityType chooses its caption
 * from IsAvailable at the moment it is set, so setting IsAvailable afterwards leaves the caption
 * unchanged.
 */
using Dranono.Mobile.Core.Common.Controls.MultiColumnViewControl.ViewModels;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Shared.Common.Infrastructure;
using System;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Controls.DateTimeControls.ViewModels
{
    public class TimeViewModel : BaseMultiColumnViewModel
    {
        private string _fromTime;
        private string _toTime;
        private bool _isOriginalTime;
        private string _displayText;
        private string _fromTimeWithTimeZone;
        private string _availablilityText;
        private bool _showAvailabilityText;
        private TimeAvailabilityType _availabilityType;
        private bool _isAvailable;
        private bool _selected;
        private string _pickerAutomationId;
        private string _pickerAvailAutomationId;
        private bool _isDefaultTimeSlot;

        /// <summary>
        /// The order is required, because SetSecondaryItemForeColor copies the ItemForeColor that
        /// SetItemForeColor has just written.
        /// </summary>
        private void SetItemColor()
        {
            SetItemBackColor();
            SetItemForeColor();
            SetSecondaryItemForeColor();
        }

        /// <summary>
        /// A selected slot gets the selection background even when it is also the original time.
        /// </summary>
        private void SetItemBackColor()
        {
            if (IsSelected)
            {
                ItemBackColor = Color.FromHex("#550066");
            }
            else if (IsOriginalTime)
            {
                ItemBackColor = Color.FromHex("#62C390");
            }
            else
            {
                ItemBackColor = Color.FromHex("#FFFFFF");
            }
        }

        /// <summary>
        /// For slots that are neither selected nor original, the IsBookingAvailable extension on
        /// this instance chooses between the #B3B3B3 and #62C390 foregrounds. The IsAvailable
        /// property is not read here directly.
        /// </summary>
        private void SetItemForeColor()
        {
            if (IsSelected || IsOriginalTime)
            {
                ItemForeColor = Color.FromHex("#FFFFFF");
            }
            else if (!this.IsBookingAvailable())
            {
                ItemForeColor = Color.FromHex("#B3B3B3");
            }
            else
            {
                // Available
                ItemForeColor = Color.FromHex("#62C390");
            }
        }

        private void SetSecondaryItemForeColor()
        {
            if (this.IsBookingAvailable() || IsOriginalTime)
            {
                // This copies the foreground computed just before, so secondary text matches the
                // main label.
                SecondaryItemForeColor = ItemForeColor;
            }
            else if (IsOriginalTime)
            {
                SecondaryItemForeColor = Color.FromHex("#FFFFFF");
            }
            else
            {
                // Hide it when not available
                SecondaryItemForeColor = Color.Transparent;
            }
        }

        public string FromTime
        {
            get { return _fromTime; }
            set
            {
                // DisplayText takes the raw FromTime string without formatting, and ToTime does
                // not appear in it.
                if (_fromTime != value)
                {
                    RaiseAndUpdate(ref _fromTime, value);
                    DisplayText = _fromTime;
                    PickerAutomationId = "TimeSlotLabelId";
                    PickerAvailAutomationId = "AvailabilitySlotLabelId";
                }
            }
        }

        public string ToTime { 
            get { return _toTime; }
            set
            {
                if (_toTime != value)
                {
                    RaiseAndUpdate(ref _toTime, value);
                }
            }
        }

        public bool IsOriginalTime
        {
            get { return _isOriginalTime; }
            set
            {
                if (_isOriginalTime != value)
                {
                    // Any change to this flag recomputes the colors first and then sets the
                    // caption to "Original". When the flag becomes true, the caption setter sees
                    // IsOriginalTime already true and can therefore show the caption.
                    RaiseAndUpdate(ref _isOriginalTime, value);
                    SetItemColor();
                    AvailabilityText = "Original";
                }
            }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set { RaiseAndUpdate(ref _displayText, value); }
        }

        public string FromTimeWithTimeZone
        {
            get { return _fromTimeWithTimeZone; }
            set { RaiseAndUpdate(ref _fromTimeWithTimeZone, value); }
        }

        public string AvailabilityText
        {
            get { return _availablilityText; }
            set
            {
                if (_availablilityText != value)
                {
                    RaiseAndUpdate(ref _availablilityText, value);

                    // Both conditions must hold before the caption is shown. A non-empty caption
                    // on a slot that is neither available nor original, such as "Unavailable",
                    // leaves ShowAvailabilityText where it was. This class only ever switches it
                    // on.
                    if (!String.IsNullOrEmpty(value))
                        if (IsAvailable || IsOriginalTime)
                        {
                            ShowAvailabilityText = true;
                        }
                }
            }
        }

        public bool ShowAvailabilityText
        {
            get { return _showAvailabilityText; }
            set
            {
                if (_showAvailabilityText != value)
                {
                    RaiseAndUpdate(ref _showAvailabilityText, value);
                }
            }
        }

        public TimeAvailabilityType AvailabilityType
        {
            get { return _availabilityType; }
            set
            {
                // Because of this guard, assigning the enum's default value to a new instance does
                // nothing, so that slot gets no caption or color update from this setter.
                if (_availabilityType != value)
                {
                    RaiseAndUpdate(ref _availabilityType, value);
                    if (IsAvailable)
                    {
                        // The caption is the lower-cased member name, so a member named Xy gives
                        // "xy". A value that is not a defined member makes GetName return null,
                        // and the caption becomes null.
                        AvailabilityText = Enum.GetName(typeof(TimeAvailabilityType), value)?.ToLower();
                    }
                    else
                    {
                        AvailabilityText = "Unavailable";
                    }
                    SetItemColor();
                }
            }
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

                // As with IsSelected, the colors are recomputed on every assignment, even an
                // unchanged one.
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

        public string PickerAutomationId
        {
            get { return _pickerAutomationId; }
            set { RaiseAndUpdate(ref _pickerAutomationId, value); }
        }

        public string PickerAvailAutomationId
        {
            get { return _pickerAvailAutomationId; }
            set { RaiseAndUpdate(ref _pickerAvailAutomationId, value); }
        }

        /// <summary>
        /// This flag is only stored here and affects neither the colors nor the captions.
        /// </summary>
        public bool IsDefaultTimeSlot
        {
            get { return _isDefaultTimeSlot; }
            set { RaiseAndUpdate(ref _isDefaultTimeSlot, value); }
        }
    }
}
