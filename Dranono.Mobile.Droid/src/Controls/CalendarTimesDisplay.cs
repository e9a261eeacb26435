/*
 * Shows a set of calendar times as checkable chips in a ChipGroup, or a message text when there
 * are no times. Initialization inflates the layout, measures throwaway chips to get a fixed chip
 * width and height, and reserves room for two rows of chips. Setting CalendarTimes rebuilds the
 * chips, and each measure pass spreads the leftover width between chips so that up to five fit on
 * a line. Checking a chip thickens its outline, maps its text back to a view model, stores it in
 * SelectedTime and runs TimeSelectedCommand with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Chip;
using Dranono.Mobile.Core.Common.ViewModels;
using System.ComponentModel;

namespace Dranono.Mobile.Droid.Controls
{
    public class CalendarTimesDisplay : RelativeLayout, INotifyPropertyChanged
    {
        private const int DefaultChipsPerLine = 5;
        /// <summary>
        /// Added to each chip's measured height and also used as its corner radius; its negative is
        /// the vertical chip spacing, so rows overlap by this amount.
        /// </summary>
        private const int ChipVerticalPadding = 10;
        private const int ChipHorizontalPadding = 16;
        /// <summary>
        /// Outline width of unchecked chips; CheckedChange swaps between this and
        /// CheckedStrokeWidth.
        /// </summary>
        private const int UncheckedStrokeWidth = 4;
        private const int CheckedStrokeWidth = 10;
        private ChipGroup _chipGroup;
        private TextView _stateMessage;
        /// <summary>
        /// These sizes stay -1 until Initialize measures them; CreateChip forces a fixed width only
        /// while _idealChipWidth is positive.
        /// </summary>
        private int _smallerChipWidth = -1;
        private int _idealChipWidth = -1;
        private int _idealChipHeight = -1;
        /// <summary>
        /// The chip currently drawn with the thick outline, kept so its stroke can be reset when
        /// another chip is checked.
        /// </summary>
        private Chip _selectedChip;
        private IEnumerable<CalendarTimeViewModel> _calendarTimes;
        private CalendarTimeViewModel _selectedTime;
        private MvxCommand<CalendarTimeViewModel> _timeSelectedCommand;
        private string _noTimesText;

        public event PropertyChangedEventHandler PropertyChanged;

        public CalendarTimesDisplay(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public CalendarTimesDisplay(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public CalendarTimesDisplay(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// This constructor does not call Initialize, so the views stay null and the sizes stay -1
        /// when the object is built this way.
        /// </summary>
        protected CalendarTimesDisplay(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Initialize(Context context)
        {
            // FindViews must run first, because measuring needs _chipGroup and SetMinViewHeight
            // reads the vertical spacing that FindViews sets.
            var layout = InflateView(context);
            FindViews(layout);

            // Both measurements run while _idealChipWidth is still -1, so CreateChip leaves these
            // chips at their natural width. "00:00" gives the full width, and "0:00" gives the
            // narrower width used to center shorter times. Example: a chip measured at 104 by 40
            // gives an ideal size of 120 by 50.
            _smallerChipWidth = MeasureChipWidth("0:00").Item1;
            var chipMeasurements = MeasureChipWidth("00:00");
            _idealChipWidth = chipMeasurements.Item1 + ChipHorizontalPadding;
            _idealChipHeight = chipMeasurements.Item2 + ChipVerticalPadding;

            SetMinViewHeight(layout);
        }

        private View InflateView(Context context)
        {
            // Inflating with this control as root attaches the layout to it, so the returned view
            // is the control itself.
            return LayoutInflater.From(context).Inflate(Resource.Layout.control_chips, this);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // MeasuredWidth is valid only after base.OnMeasure, so the spacing is recomputed from
            // the new width on each measure pass.
            SetChipSpacing(DefaultChipsPerLine);
        }

        private void FindViews(View layout)
        {
            _chipGroup = layout.FindViewById<ChipGroup>(Resource.Id.chipGroup);
            _chipGroup.CheckedChange += ChipGroup_CheckedChange;
            // The negative vertical spacing pulls rows together by the padding that
            // IncreaseChipHeight adds to each chip.
            _chipGroup.ChipSpacingVertical = -ChipVerticalPadding;
            _stateMessage = layout.FindViewById<TextView>(Resource.Id.stateMessageText);
            // Copies whatever NoTimesText holds at this point; later changes arrive through the
            // NoTimesText setter.
            _stateMessage.Text = NoTimesText;
        }

        private void ChipGroup_CheckedChange(object sender, ChipGroup.CheckedChangeEventArgs e)
        {
            if (_selectedChip != null)
            {
                _selectedChip.ChipStrokeWidth = UncheckedStrokeWidth;
            }
            // When nothing is checked, for example after ClearSelection, no chip is found. The
            // text lookup then gets null, so it matches only a time whose Text is null, and the
            // command still runs with that result.
            int selectedChipId = _chipGroup.CheckedChipId;
            _selectedChip = _chipGroup.FindViewById<Chip>(selectedChipId);

            if (_selectedChip != null)
            {
                _selectedChip.ChipStrokeWidth = CheckedStrokeWidth;
            }
            SelectedTime = FindSelectedTimeByChipText(_selectedChip?.Text);
            TimeSelectedCommand?.Execute(SelectedTime);
        }

        private Tuple<int, int> MeasureChipWidth(string text)
        {
            // The chip stays attached only long enough to be measured. RemoveAllViews then empties
            // the group, so this must run before any real chips are added. Measure(0, 0) measures
            // with no size limit. Item1 is the width and Item2 the height.
            Chip chip = CreateChip(_chipGroup.Context, text);
            _chipGroup.AddView(chip);
            chip.Measure(0, 0);
            _chipGroup.RemoveAllViews();
            return new Tuple<int, int>(chip.MeasuredWidth, chip.MeasuredHeight);
        }

        private CalendarTimeViewModel FindSelectedTimeByChipText(string text)
        {
            // Chips map back to view models by display text only; if two times share a text, the
            // first one wins.
            return CalendarTimes?.FirstOrDefault(x => x.Text == text);
        }

        private void SetMinViewHeight(View view)
        {
            var layoutParams = (ViewGroup.MarginLayoutParams)_chipGroup.LayoutParameters;
            var layoutMarginsHeight = layoutParams.TopMargin + layoutParams.BottomMargin;
            const int chipsCount = 2;
            // Reserves height for two chip rows plus the negative vertical spacing and the group's
            // top and bottom margins. Example: an ideal height of 50 with margins of 8 and 8 gives
            // 50 * 2 - 10 + 16 = 106.
            var minHeight = (_idealChipHeight * chipsCount) + _chipGroup.ChipSpacingVertical + layoutMarginsHeight;

            view.SetMinimumHeight(minHeight);
            view.Measure(0, minHeight);
            // The message view gets the same minimum height, so the control keeps its height when
            // switching between chips and the message.
            _stateMessage.SetMinimumHeight(minHeight);
            _stateMessage.Measure(0, minHeight);
        }

        private void UpdateView()
        {
            // Null and empty lists both show the message; chips already in the group are only
            // hidden, not removed.
            if (CalendarTimes == null || !CalendarTimes.Any())
            {
                ShowStateMessageView();
                return;
            }
            UpdateChipsInGroup();
            ShowChipView();
        }

        private void ShowStateMessageView()
        {
            _stateMessage.Visibility = ViewStates.Visible;
            _chipGroup.Visibility = ViewStates.Gone;
        }

        private void ShowChipView()
        {
            _stateMessage.Visibility = ViewStates.Gone;
            _chipGroup.Visibility = ViewStates.Visible;
        }

        private void UpdateChipsInGroup()
        {
            _chipGroup.RemoveAllViews();
            // Spacing starts at 0 and stays 0 when SetChipSpacing finds no leftover width or only
            // one chip fits per line.
            _chipGroup.ChipSpacingHorizontal = 0;

            foreach (var time in CalendarTimes)
            {
                Chip chip = CreateChip(_chipGroup.Context, time.Text);

                _chipGroup.AddView(chip);
                chip.Measure(0, 0);
                // Each chip grows by ChipVerticalPadding over its own measured height.
                IncreaseChipHeight(chip, chip.MeasuredHeight);
                chip.TextAlignment = TextAlignment.Center;
            }
            SetChipSpacing(DefaultChipsPerLine);
        }

        private void IncreaseChipHeight(Chip chip, int measuredHeight)
        {
            var height = measuredHeight + ChipVerticalPadding;
            chip.SetHeight(height);
            chip.ChipCornerRadius = ChipVerticalPadding;
        }

        [Obsolete("Resources.GetColorStateList(int) now obsolete")]
        private Chip CreateChip(Context context, string time)
        {
            var chip = new Chip(context)
            {
                Text = time,
                Clickable = true,
                Checkable = true,
                CheckedIconVisible = false,
                ChipBackgroundColor = Resources.GetColorStateList(Resource.Color.calendar_chip_selector),
                ChipStrokeColor = Resources.GetColorStateList(Resource.Color.calendar_chip_stroke),
                ChipStrokeWidth = UncheckedStrokeWidth,
                TextAlignment = TextAlignment.Center
            };
            chip.SetTextColor(Resources.GetColorStateList(Resource.Color.calendar_chip_text_selector));
            chip.SetTextSize(ComplexUnitType.Sp, 15);
            // The width is fixed only after Initialize has measured the ideal width.
            if(_idealChipWidth > 0)
            {
                chip.SetWidth(_idealChipWidth);
                if (time.Length == 4) //1-character hour, e.g. "1:00"
                {
                    // Example: an ideal width of 120 and a "0:00" width of 90 add (120 - 90) / 2 =
                    // 15 to the start padding, shifting a one-digit hour toward the middle.
                    chip.ChipStartPadding += (_idealChipWidth - _smallerChipWidth) / 2;
                }
            }

            return chip;
        }

        /// <summary>
        /// Amount of spacing between chips is calculated by screen width.
        /// We try to fit in 5 chips in, but if there's not enough space,
        /// number of chips is reduced by 1 and spacing is recalculated.
        /// This is repeated until there's enough space for that number of chips.
        /// </summary>
        /// <param name="chipCount">Number of chips on one line.</param>
        private void SetChipSpacing(int chipCount)
        {
            // Example: with a container of 1000 and a chip width of 180, five chips need 900,
            // leaving 100. Four gaps then get 100 / 4 = 25 each. If five chips do not fit, the
            // recursion tries four, then three, and so on. A width of 0, before layout, recurses
            // down to zero chips and changes nothing.
            var minSpacingWidthNeeded = _idealChipWidth * chipCount;
            var containerWidth = MeasuredWidth;
            if (minSpacingWidthNeeded > containerWidth)
            {
                SetChipSpacing(--chipCount);
                return;
            }
            var leftOverWidth = containerWidth - minSpacingWidthNeeded;
            // Nothing changes when the chips fill the width exactly or only one fits, so the
            // earlier spacing stays.
            if (leftOverWidth != 0 && chipCount > 1)
            {
                var denominator = (chipCount - 1);
                // The division is between integers, so the fraction is dropped before Floor runs.
                double spacing = leftOverWidth / denominator;
                _chipGroup.ChipSpacingHorizontal = (int)Math.Floor(spacing);
            }
        }

        public void ClearSelection()
        {
            _chipGroup.ClearCheck();
        }

        public IEnumerable<CalendarTimeViewModel> CalendarTimes
        {
            get => _calendarTimes;
            set
            {
                // Chips are rebuilt before PropertyChanged is raised, so listeners see the updated
                // view.
                _calendarTimes = value;
                UpdateView();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CalendarTimes)));
            }
        }

        public CalendarTimeViewModel SelectedTime
        {
            get => _selectedTime;
            set
            {
                // Setting this only stores the value and notifies; it does not check a chip.
                _selectedTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedTime)));
            }
        }

        public MvxCommand<CalendarTimeViewModel> TimeSelectedCommand
        {
            get => _timeSelectedCommand;
            set
            {
                _timeSelectedCommand = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TimeSelectedCommand)));
            }
        }

        public string NoTimesText
        {
            get => _noTimesText;
            set
            {
                _noTimesText = value;
                // Guarded because _stateMessage is null when Initialize has not run.
                if (_stateMessage != null)
                {
                    _stateMessage.Text = _noTimesText;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(_noTimesText)));
            }
        }
    }
}
