/*
 * Lets the user page through dates and pick booking times for one date, or for several when
 * multiple selection is on, and records the picks per date in SelectedDateTimes. Bindable
 * properties push their values straight into named XAML children: labels, the date and time views
 * and the paging buttons. Tapping a date runs HighlightDate, which sets HighlightedDate through
 * OnDateListUpdated; that fills the header labels and loads TimeList from the saved selection,
 * from AllDateTimes or from default times. Tapping a time runs SelectTime, and
 * SaveCurrentSelection then writes TimeList under the highlighted date and raises TimeChanged.
 * Paging moves CurrentWeekDate and rebuilds DateList, and dates outside StartDate and EndDate are
 * marked unavailable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Dranono.Mobile.Core.Common.Controls.DateTimeControls.ViewModels;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Core.Common.Helpers;
using System.Windows.Input;
using System.Collections.ObjectModel;


namespace Dranono.Mobile.Core.Common.Controls.DateTimeControls.DateTimeControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimePicker : ContentView
    {
        /// <summary>
        /// Every assignment to DateList, including each one in LoadDateList on paging, goes through
        /// this handler, which rebinds the date view and re-marks dates that have selected times in
        /// AllDateTimes.
        /// </summary>
        public static readonly BindableProperty DateListProperty = BindableProperty.Create("DateList", typeof(ObservableCollection<DateViewModel>), typeof(DateTimePicker), null, BindingMode.TwoWay, null, OnDateListPropertyChanged);

        static void OnDateListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.DateList = (ObservableCollection<DateViewModel>)newValue;
            view.DatesView.ItemsSource = view.DateList;
            // Runs after ItemsSource is replaced, so the selected flags land on the items the view
            // now shows.
            view.EnsureDatesAreSelected();
        }

        public ObservableCollection<DateViewModel> DateList
        {
            get => (ObservableCollection<DateViewModel>)GetValue(DateListProperty);
            set => SetValue(DateListProperty, value);
        }

        /// <summary>
        /// LoadTimesByDate assigns this whenever the highlighted date changes, so the handler
        /// rebinds the times view to the collection GetTimesByDate returned.
        /// </summary>
        public static readonly BindableProperty TimeListProperty = BindableProperty.Create("TimeList", typeof(ObservableCollection<TimeViewModel>), typeof(DateTimePicker), null, BindingMode.TwoWay, null, OnTimeListPropertyChanged);

        static void OnTimeListPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.TimeList = (ObservableCollection<TimeViewModel>)newValue;
            view.TimesView.ItemsSource = view.TimeList;
        }

        public ObservableCollection<TimeViewModel> TimeList
        {
            get => (ObservableCollection<TimeViewModel>)GetValue(TimeListProperty);
            set => SetValue(TimeListProperty, value);
        }

        /// <summary>
        /// Written by OnHighlightedDateChanged with the "ddd" form of the highlighted date; the
        /// handler only copies the string into its label.
        /// </summary>
        public static readonly BindableProperty SelectedDayNameProperty = BindableProperty.Create("SelectedDayName", typeof(string), typeof(DateTimePicker), null, BindingMode.TwoWay, null, OnDayNamePropertChanged);

        static void OnDayNamePropertChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.LabelSelectedDayName.Text = (string)newValue;
        }

        public string SelectedDayName
        {
            get => (string)GetValue(SelectedDayNameProperty);
            set => SetValue(SelectedDayNameProperty, value);
        }

        /// <summary>
        /// Holds the "dd MMMM" form of the highlighted date, mirrored into its label.
        /// </summary>
        public static readonly BindableProperty SelectedDayMonthNameProperty = BindableProperty.Create("SelectedDayMonthName", typeof(string), typeof(DateTimePicker), null, BindingMode.TwoWay, null, OnDayMonthNamePropertyChanged);

        static void OnDayMonthNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.LabelSelectedDayMonth.Text = (string)newValue;
        }

        public string SelectedDayMonthName
        {
            get => (string)GetValue(SelectedDayMonthNameProperty);
            set => SetValue(SelectedDayMonthNameProperty, value);
        }

        /// <summary>
        /// Holds the four-digit year of the highlighted date, mirrored into its label.
        /// </summary>
        public static readonly BindableProperty SelectedYearProperty = BindableProperty.Create("SelectedYear", typeof(string), typeof(DateTimePicker), null, BindingMode.TwoWay, null, OnYearPropertChanged);

        static void OnYearPropertChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.LabelSelectedYear.Text = (string)newValue;
        }

        public string SelectedYear
        {
            get => (string)GetValue(SelectedYearProperty);
            set => SetValue(SelectedYearProperty, value);
        }

        /// <summary>
        /// SetWeekColor overwrites this after each page load, so a value set from outside only
        /// lasts until the next LoadDateList, UpdateDateList or LoadPickerOnSpecificDay.
        /// </summary>
        public static readonly BindableProperty PreviousWeekColorProperty = BindableProperty.Create("PreviousWeekColor", typeof(Color), typeof(DateTimePicker), Color.FromHex("#550066"), BindingMode.Default, null, OnPrevWeekColorPropertyChanged);

        static void OnPrevWeekColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.ButtonShowPreviousWeek.TextColor = (Color)newValue;
        }

        public Color PreviousWeekColor
        {
            get => (Color)GetValue(PreviousWeekColorProperty);
            set => SetValue(PreviousWeekColorProperty, value);
        }

        /// <summary>
        /// Like PreviousWeekColor, this is reset by SetWeekColor from IsNextWeekAvailable on every
        /// page load.
        /// </summary>
        public static readonly BindableProperty NextWeekColorProperty = BindableProperty.Create("NextWeekColor", typeof(Color), typeof(DateTimePicker), Color.FromHex("#550066"), BindingMode.Default, null, OnNextWeekColorPropertyChanged);

        static void OnNextWeekColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            view.ButtonShowNextWeek.TextColor = (Color)newValue;
        }

        public Color NextWeekColor
        {
            get => (Color)GetValue(NextWeekColorProperty);
            set => SetValue(NextWeekColorProperty, value);
        }

        /// <summary>
        /// Besides showing the extra panel, this flag switches SelectTime from single choice to
        /// toggling and makes Save keep entries for other dates.
        /// </summary>
        public static readonly BindableProperty EnableMultipleDateTimeSelectionProperty = BindableProperty.Create("EnableMultipleDateTimeSelection", typeof(bool), typeof(DateTimePicker), false, BindingMode.TwoWay, null, OnEnableMultipleDateTimeSelectionPropertChanged);

        static void OnEnableMultipleDateTimeSelectionPropertChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            var enableMultipleDateTimeSelection = (bool)newValue;
            view.EnableMultipleDateTimeSelection = enableMultipleDateTimeSelection;
            view.MultipleDateTimeCommandsPanel.IsVisible = enableMultipleDateTimeSelection;

            // The select-all and deselect-all commands are only created and bound when the flag
            // turns on; turning it off hides the panel but leaves them bound.
            if (enableMultipleDateTimeSelection)
            {
                view.ActivateMultipleDateTimeSelectionCommands();
            }
        }

        public bool EnableMultipleDateTimeSelection
        {
            get => (bool)GetValue(EnableMultipleDateTimeSelectionProperty);
            set => SetValue(EnableMultipleDateTimeSelectionProperty, value);
        }

        /// <summary>
        /// Keys are dates with no time part, because Save always stores under date.Date; the
        /// defaultValueCreator gives each picker its own dictionary, so Save and GetTimesByDate can
        /// use it without a null check.
        /// </summary>
        public static readonly BindableProperty SelectedDateTimesProperty = BindableProperty.Create("SelectedDateTimes", typeof(Dictionary<DateTime, ObservableCollection<TimeViewModel>>), typeof(DateTimePicker), null, BindingMode.TwoWay, null, OnSelectedDateTimesPropertyChanged, defaultValueCreator: b => new Dictionary<DateTime, ObservableCollection<TimeViewModel>>());

        static void OnSelectedDateTimesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            var result = (Dictionary<DateTime, ObservableCollection<TimeViewModel>>)newValue;

            if (result == null || result.Count == 0)
            {
                return;
            }

            // Only the first entry of the new dictionary is examined; any further entries are not
            // touched here.
            var first = result.FirstOrDefault();

            if (view.SelectedDateTimes == null)
            {
                view.SelectedDateTimes = new Dictionary<DateTime, ObservableCollection<TimeViewModel>>
                {
                    { first.Key, first.Value }
                };
            }
            else
            {
                if (view.SelectedDateTimes.ContainsKey(first.Key))
                {
                    view.SelectedDateTimes[first.Key] = first.Value;
                }
                else
                {
                    view.SelectedDateTimes.Add(first.Key, first.Value);
                }
            }
        }

        public Dictionary<DateTime, ObservableCollection<TimeViewModel>> SelectedDateTimes
        {
            get => (Dictionary<DateTime, ObservableCollection<TimeViewModel>>)GetValue(SelectedDateTimesProperty);
            set => SetValue(SelectedDateTimesProperty, value);
        }

        /// <summary>
        /// Holds the times offered for each date; GetTimesByDate falls back to it when a date has
        /// no saved selection, and returns its collections themselves rather than copies.
        /// </summary>
        public static readonly BindableProperty AllDateTimesProperty = BindableProperty.Create("AllDateTimes", typeof(Dictionary<DateTime, ObservableCollection<TimeViewModel>>), typeof(DateTimePicker), new Dictionary<DateTime, ObservableCollection<TimeViewModel>>(), BindingMode.TwoWay, null, OnAllDateTimesPropertyChanged);

        static void OnAllDateTimesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            var result = (Dictionary<DateTime, ObservableCollection<TimeViewModel>>)newValue;
            view.AllDateTimes = result;

            // A non-empty dictionary marks dates that already have selected times, and
            // OnDateListUpdated re-reads the highlighted date, so TimeList reloads from the new
            // dictionary.
            if (result != null && result.Count > 0)
            {
                view.EnsureDatesAreSelected();
                view.OnDateListUpdated();
            }
        }

        public Dictionary<DateTime, ObservableCollection<TimeViewModel>> AllDateTimes
        {
            get => (Dictionary<DateTime, ObservableCollection<TimeViewModel>>)GetValue(AllDateTimesProperty);
            set => SetValue(AllDateTimesProperty, value);
        }

        /// <summary>
        /// The default comes from a static field initializer, so it is the day after the date when
        /// the type was first used, not when each picker is created.
        /// </summary>
        public static readonly BindableProperty StartDateProperty = BindableProperty.Create("StartDate", typeof(DateTime), typeof(DateTimePicker), Tomorrow, BindingMode.TwoWay, null, OnStartDatePropertChanged);

        static void OnStartDatePropertChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            var datetime = newValue != null ? (DateTime)newValue : Tomorrow;
            view.StartDate = datetime;
            // UpdateDateList marks every shown date before the new start as unavailable and
            // highlights the first one left.
            view.UpdateDateList(datetime);
        }

        public DateTime StartDate
        {
            get => (DateTime)GetValue(StartDateProperty);
            set => SetValue(StartDateProperty, value);
        }

        /// <summary>
        /// Setting this opens the page containing the date and highlights it through
        /// LoadPickerOnSpecificDay.
        /// </summary>
        public static readonly BindableProperty DefaultDateProperty = BindableProperty.Create("DefaultDate", typeof(DateTime), typeof(DateTimePicker), Tomorrow, BindingMode.TwoWay, null, OnDefaultDatePropertyChanged);

        static void OnDefaultDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            var datetime = newValue != null ? (DateTime)newValue : Tomorrow;
            view.DefaultDate = datetime;
            view.LoadPickerOnSpecificDay(datetime);
        }

        public DateTime DefaultDate
        {
            get => (DateTime)GetValue(DefaultDateProperty);
            set => SetValue(DefaultDateProperty, value);
        }

        /// <summary>
        /// Defaults to six weeks (42 days) after Tomorrow.
        /// </summary>
        public static readonly BindableProperty EndDateProperty = BindableProperty.Create("EndDate", typeof(DateTime), typeof(DateTimePicker), Tomorrow.AddDays(6 * 7), BindingMode.TwoWay, null, OnEndDatePropertChanged);

        static void OnEndDatePropertChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DateTimePicker)bindable;
            var datetime = newValue != null ? (DateTime)newValue : Tomorrow;
            // Only stored here; the page is not reloaded, so the new end date takes effect at the
            // next paging or LoadPickerOnSpecificDay.
            view.EndDate = datetime;
        }

        public DateTime EndDate
        {
            get => (DateTime)GetValue(EndDateProperty);
            set => SetValue(EndDateProperty, value);
        }
        
        void InitializeBindings()
		{
		    
		}

        public ICommand ShowNextWeekCommand { get; set; }
        public ICommand ShowPreviousWeekCommand { get; set; }
		public ICommand HighlightDateCommand { get; set; }
        public ICommand SelectTimeCommand { get; set; }
        public ICommand SelectAllTimesCommand { get; set; }
        public ICommand DeselectAllTimesCommand { get; set; }

		/// <summary>
		/// Must run after InitializeComponent, because it assigns the commands to the named XAML
		/// controls.
		/// </summary>
		void InitializedCommands()
		{
            HighlightDateCommand = new Command<DateViewModel>(HighlightDate, CanHighlightDate);
	        SelectTimeCommand = new Command<TimeViewModel>(SelectTime, CanSelectTime);
	        ShowPreviousWeekCommand = new Command(ShowPreviousWeek, CanShowPreviousWeek);
	        ShowNextWeekCommand = new Command(ShowNextWeek, CanShowNextWeek);

	        DatesView.Command = HighlightDateCommand;
	        TimesView.Command = SelectTimeCommand;
            ButtonShowPreviousWeek.Command = ShowPreviousWeekCommand;
            ButtonShowNextWeek.Command = ShowNextWeekCommand;
        }

        void ActivateMultipleDateTimeSelectionCommands()
        {
            SelectAllTimesCommand = new Command(SelectAllTimes, CanSelectAllTimes);
            DeselectAllTimesCommand = new Command(DeselectAllTimes, CanDeselectAllTimes);

            ButtonSelectAllTimes.Command = SelectAllTimesCommand;
            ButtonDeselectAllTimes.Command = DeselectAllTimesCommand;
        }

	    bool CanShowPreviousWeek()
	    {
	        return IsPreviousWeekAvailable;
	    }

	    void ShowPreviousWeek()
	    {
            // Moves CurrentWeekDate back with a step count of 2 passed to
            // DateTimeUtils.GetStartDateOfXWeeks.
            CurrentWeekDate = DateTimeUtils.GetStartDateOfXWeeks(CurrentWeekDate, false, 2);
	        
	        // Once the week of CurrentWeekDate no longer starts after StartDate, the page is built
	        // from StartDate instead, so it never opens before the first allowed date.
	        if (IsPreviousWeekAvailable)
	        {
                LoadDateList(CurrentWeekDate);
	        }
	        else
	        {
                LoadDateList(StartDate);
	        }

	        // On the first page, dates earlier than StartDate are marked unavailable and the first
	        // remaining date is highlighted.
	        if (CurrentWeekDate.Date <= StartDate.Date)
	        {
                UpdateDateList(StartDate);
	        }

            DateViewModel itemToHiglight;

	        if (IsPreviousWeekAvailable)
	        {
	            // Matches against CurrentWeekDate itself, time part included; no match gives null,
	            // which HighlightDate ignores.
	            itemToHiglight = DateList.FirstOrDefault(x => x.FullDate.Date == CurrentWeekDate);
	        }
	        else
	        {
	            itemToHiglight = DateList.FirstOrDefault(x => x.FullDate.Date == StartDate);
	        }

	        // When UpdateDateList already highlighted the same date, HighlightDate returns early,
	        // so the times are not reloaded twice.
	        if (CanHighlightDate(itemToHiglight))
	        {
	            HighlightDate(itemToHiglight);
	        }
	    }

	    bool CanShowNextWeek()
	    {
	        return IsNextWeekAvailable;
	    }

	    void ShowNextWeek()
	    {
            CurrentWeekDate = DateTimeUtils.GetStartDateOfXWeeks(CurrentWeekDate, true, 2);
            LoadDateList(CurrentWeekDate);

	        // With CurrentWeekDate on day 0 and EndDate on day 10, day 14 >= day 10, so days 11
	        // onward on the page are marked unavailable.
	        if ((CurrentWeekDate.Date.AddDays(2 * 7)) >= EndDate.Date)
	        {
                UpdateDateList(EndDate, true);
	        }

            var itemToHiglight = DateList.FirstOrDefault(x => x.FullDate.Date == CurrentWeekDate);

            if (CanHighlightDate(itemToHiglight))
            {
                HighlightDate(itemToHiglight);
            }
        }

		/// <summary>
		/// Null counts as highlightable, so callers can pass a FirstOrDefault result straight in;
		/// HighlightDate then finds no match and returns.
		/// </summary>
		bool CanHighlightDate(DateViewModel item)
		{
			return item?.IsAvailable ?? true;
		}

		void HighlightDate(DateViewModel item)
		{
			// Looks the date up in DateList by day, so a new DateViewModel carrying only FullDate,
			// as LoadPickerOnSpecificDay passes, selects the shown item.
			var currentItem = DateList.FirstOrDefault(x => x.FullDate.Date == item?.FullDate.Date);

		    // Re-tapping the highlighted date does nothing, which keeps TimeList and its pending
		    // selection from being reloaded.
		    if (currentItem == null || currentItem.FullDate.Date == HighlightedDate?.Date)
		    {
		        return;
		    }

            ResetHighlightedDates();

            currentItem.IsHighlighted = true;

            // Turns the flag set above into HighlightedDate, which updates the labels and loads
            // the times for that day.
            OnDateListUpdated();
        }

        protected bool CanSelectTime(TimeViewModel item)
        {
            // The rule for which times can be tapped is left wholly to
            // DateTimeUtils.IsBookingAvailable.
            return DateTimeUtils.IsBookingAvailable(item);
        }

        void SelectTime(TimeViewModel item)
        {
            // Matches by DisplayText, so the tapped item may be a different instance from the one
            // held in TimeList.
            var currentItem = TimeList.FirstOrDefault(x => x.DisplayText == item.DisplayText);

            if (currentItem == null)
            {
                return;
            }

            if (!EnableMultipleDateTimeSelection)
            {
                // In single mode, every earlier choice on every date is cleared first, so only
                // this one time stays selected.
                ResetSelectedTimes();
                currentItem.IsSelected = true;
            }
            else
            {
                currentItem.IsSelected = !currentItem.IsSelected;
            }

            SaveCurrentSelection();
            // ResetSelectedTimes clears all date flags, so dates that still have saved selections
            // are marked again here.
            SelectSavedDates();

            OnPropertyChanged("DateList");
            OnPropertyChanged("TimeList");
        }

        bool CanSelectAllTimes()
        {
            return true;
        }

        void SelectAllTimes()
        {
            // The ToList snapshot is iterated while items of TimeList are changed; unavailable
            // times are skipped.
            foreach (var model in TimeList.ToList())
            {
                if (model.IsAvailable)
                {
                    var currentItem = TimeList.FirstOrDefault(x => x.DisplayText == model.DisplayText);

                    if (currentItem != null)
                    {
                        currentItem.IsSelected = true;
                    }
                }
            }

            // SaveCurrentSelection also marks the highlighted date as selected, so
            // SelectSavedDates is not needed here.
            SaveCurrentSelection();

            OnPropertyChanged("DateList");
            OnPropertyChanged("TimeList");
        }

        bool CanDeselectAllTimes()
        {
            return true;
        }

	    void DeselectAllTimes()
	    {
	        foreach (var model in TimeList.ToList())
	        {
                // Only available times are cleared, so an unavailable time that was selected keeps
                // the date in SelectedDateTimes.
                if (model.IsAvailable)
                {
                    var currentItem = TimeList.FirstOrDefault(x => x.DisplayText == model.DisplayText);

                    if (currentItem != null)
                    {
                        currentItem.IsSelected = false;
                    }
                }
            }

            SaveCurrentSelection();

            OnPropertyChanged("DateList");
            OnPropertyChanged("TimeList");
        }

		/// <summary>
		/// Raised by Save after every change to SelectedDateTimes, removals included.
		/// </summary>
		public event EventHandler TimeChanged;

		public virtual void OnTimeChanged()
		{
			TimeChanged?.Invoke(this, EventArgs.Empty);
		}
        
        /// <summary>
        /// Replacing DateList runs its changed handler, which rebinds the view; saved dates are
        /// then marked and the paging colors refreshed, while the highlight is not set here.
        /// </summary>
        void LoadDateList(DateTime datetime)
        {
            DateList = DateTimeUtils.GetWeekDates(datetime);
            SelectSavedDates();
            OnPropertyChanged("DateList");
            SetWeekColor();
        }

        /// <summary>
        /// With isEndDate false, dates before dateTime become unavailable; with true, dates after
        /// it do. For a page of days 0 to 13 and a start on day 3, days 0 to 2 are greyed and day 3
        /// is highlighted. Flags are never set back to available, so they only reset when
        /// LoadDateList builds a new list.
        /// </summary>
        void UpdateDateList(DateTime dateTime, bool isEndDate = false)
        {
            var copy = DateList.ToList();

            foreach (var model in copy)
            {
                var itemToBeUpdated = DateList.FirstOrDefault(x => x.FullDate.Date == model.FullDate.Date);

                if (!isEndDate)
                {
                    if (model.FullDate.Date < dateTime.Date && itemToBeUpdated != null)
                    {
                        itemToBeUpdated.IsAvailable = false;
                    }
                }

                if (isEndDate)
                {
                    if (model.FullDate.Date > dateTime.Date && itemToBeUpdated != null)
                    {
                        itemToBeUpdated.IsAvailable = false;
                    }
                }
            }

            // The copy holds the same item instances, so it sees the availability just changed.
            var firstAvailableItem = copy.FirstOrDefault(x => x.IsAvailable);

            if (firstAvailableItem != null)
            {
                HighlightDate(firstAvailableItem);
            }

            OnPropertyChanged("DateList");
            SetWeekColor();
          
        }

        void SetWeekColor()
        {
            // The first color is used when paging is possible in that direction, the second when
            // it is not.
            PreviousWeekColor = IsPreviousWeekAvailable ? Color.FromHex("#550066") : Color.FromHex("#DDCCE0");
            NextWeekColor = IsNextWeekAvailable ? Color.FromHex("#550066") : Color.FromHex("#DDCCE0");
        }

        void SelectSavedDates()
        {
            // Only sets flags and never clears them; SelectedDates gives a fresh list of the saved
            // dates.
            foreach (var savedDate in SelectedDates)
            {
                var dateToSelect = DateList.FirstOrDefault(x => x.FullDate.Date == savedDate.Date);

                if (dateToSelect != null)
                {
                    dateToSelect.IsSelected = true;
                }
            }
        }

        protected void OnHighlightedDateChanged()
        {
            if (!HighlightedDate.HasValue)
            {
                return;
            }

            var date = HighlightedDate.Value.Date;

            // Format strings follow the current culture, so day and month names come out in the
            // device language.
            SelectedDayName = date.ToString("ddd");
            SelectedYear = date.ToString("yyyy");
            SelectedDayMonthName = date.ToString("dd MMMM");

            // Loading the times for the date replaces TimeList, which rebinds the times view
            // through its changed handler.
            LoadTimesByDate(date);
        }

		/// <summary>
		/// The setter runs OnHighlightedDateChanged even when the value is the same, so every
		/// assignment reloads labels and times.
		/// </summary>
		public DateTime? HighlightedDate
        {
			get
			{
				return _higlightedDate;
			}
			set
			{
				_higlightedDate = value;
				OnHighlightedDateChanged();
			}
        }

        DateTime ? _higlightedDate;

		void LoadTimesByDate(DateTime date)
		{
            TimeList = GetTimesByDate(date);
        }

        /// <summary>
        /// Clears every highlighted flag so that at most one date stays highlighted after
        /// HighlightDate sets its own.
        /// </summary>
        void ResetHighlightedDates()
        {
            if (DateList == null || DateList.Count <= 0)
            {
                return;
            }

            var highlightedDates = DateList.Where(x => x.IsHighlighted).ToList();

            foreach (var model in highlightedDates)
            {
                var currentItem = DateList.FirstOrDefault(x => x.FullDate.Date == model.FullDate.Date);

                if (currentItem != null)
                {
                    currentItem.IsHighlighted = false;
                }
            }
        }

        void OnDateListUpdated()
        {
            OnPropertyChanged("DateList");
            // When no date is highlighted this sets null, and OnHighlightedDateChanged then
            // returns, leaving the labels and TimeList as they were.
            HighlightedDate = DateList.FirstOrDefault(x => x.IsHighlighted)?.FullDate;
        }

        /// <summary>
        /// Without a highlighted date nothing is saved; otherwise the date's selected flag mirrors
        /// whether any of its times are selected.
        /// </summary>
        void SaveCurrentSelection()
        {
            if (!HighlightedDate.HasValue)
            {
                return;
            }

            var date = HighlightedDate.Value;

            // TimeList is stored by reference, so later changes to its items also change the saved
            // entry.
            Save(date, TimeList);

            var currentItem = DateList.FirstOrDefault(x => x.FullDate.Date == date.Date);

            if (currentItem == null)
            {
                return;
            }

            currentItem.IsSelected = TimeList.Any(x => x.IsSelected);
        }

        void ResetSelectedTimes()
        {
            // Clears the times in AllDateTimes for each saved date; SelectedDateTimes itself is
            // emptied later by Save in single mode.
            DeselectAllSelectedDateTimes();

            foreach (var model in DateList)
            {
                var currentItem = DateList.FirstOrDefault(x => x.FullDate.Date == model.FullDate.Date);

                if (currentItem != null)
                {
                    currentItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Dates saved in SelectedDateTimes but missing from AllDateTimes are skipped.
        /// </summary>
        void DeselectAllSelectedDateTimes()
        {
            foreach (var selectedDateTime in SelectedDateTimes)
            {
                if (AllDateTimes.ContainsKey(selectedDateTime.Key))
                {
                    foreach (var time in AllDateTimes[selectedDateTime.Key])
                    {
                        time.IsSelected = false;
                    }
                }
            }
        }
        
        void InitializedStorage()
        {
        }

        public List<DateTime> SelectedDates
        {
            get
            {
                var dates = new List<DateTime>();
                dates.AddRange(SelectedDateTimes.Keys);
                return dates;
            }
        }

		/// <summary>
		/// Order is the saved selection first, then AllDateTimes, then DateTimeUtils.GetTimes. The
		/// first two return the stored collection itself, so toggling items in TimeList edits the
		/// dictionaries directly; the fallback result is only stored once Save runs.
		/// </summary>
		ObservableCollection<TimeViewModel> GetTimesByDate(DateTime date)
        {
	        var dateTime = date.Date;

			if (SelectedDateTimes.ContainsKey(dateTime))
			{
				return SelectedDateTimes[dateTime];
			}

	        if (AllDateTimes != null && AllDateTimes.ContainsKey(dateTime))
	        {
		        return AllDateTimes[dateTime];
	        }

			return DateTimeUtils.GetTimes();
		}

		/// <summary>
		/// No selected time removes the date. Multiple mode adds a new date or replaces an existing
		/// one. Single mode empties the dictionary and keeps just this date. Each path raises
		/// TimeChanged once.
		/// </summary>
		void Save(DateTime date, ObservableCollection<TimeViewModel> times)
        {
			if (!times.Any(x => x.IsSelected))
			{
				if (SelectedDateTimes.ContainsKey(date.Date))
				{
                    SelectedDateTimes.Remove(date.Date);
				}

				OnTimeChanged();
				return;
			}

	        if (EnableMultipleDateTimeSelection && !SelectedDateTimes.ContainsKey(date.Date))
	        {
				SelectedDateTimes.Add(date.Date, times);
				OnTimeChanged();
		        return;
	        }

	        if (!EnableMultipleDateTimeSelection)
	        {
	            SelectedDateTimes.Clear();
	            SelectedDateTimes.Add(date.Date, times);
                OnTimeChanged();
		        return;
	        }

			SelectedDateTimes[date.Date] = times;
			OnTimeChanged();
        }

        void EnsureDatesAreSelected()
        {
            try
            {
                // Keys are matched to FullDate exactly, time part included, so a key with a
                // different time of day leaves its date unmarked.
                foreach (var timeSelected in AllDateTimes.Where(x=> x.Value.Any(y => y.IsSelected)))
                {
                    var dateToSelect = DateList.FirstOrDefault(x => x.FullDate == timeSelected.Key);

                    if (dateToSelect != null)
                    {
                        dateToSelect.IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as DateList being null while AllDateTimes has selected
                // times, is reported to the event tracker and swallowed.
                IoC.Container.Get<IEventTrackerService>().TrackException(ex, EventAreaTypes.Navigation, "DateTimePicker.Methods-EnsureDatesAreSelected", null, AppGlobals.ToDictionary(true));
            }
        }

        /// <summary>
        /// Pages are laid out in two-week blocks counted from the week of StartDate, so a date in
        /// an odd week first steps back seven days to reach its block's first week.
        /// </summary>
        void LoadPickerOnSpecificDay(DateTime dateTime)
        {
            var chosenDate = dateTime;

            if (!IsDateInSyncWithStartTime(chosenDate))
            {
                chosenDate = chosenDate.AddDays(-7);
            }
            
            LoadDateList(DateTimeUtils.GetStartDateOfTheWeek(chosenDate));

            // CurrentWeekDate keeps the chosen date itself, not its week start; paging and
            // availability checks then use its week start.
            CurrentWeekDate = chosenDate;

            if ((CurrentWeekDate.Date.AddDays(2*7)) >= EndDate.Date)
            {
                UpdateDateList(EndDate, true);
            }
            else
            {
                SetWeekColor();
            }

            // A bare DateViewModel is enough, because HighlightDate looks the date up in the
            // loaded DateList.
            HighlightDate(new DateViewModel { FullDate = dateTime});
        }

        /// <summary>
        /// Counts whole weeks from the start of StartDate's week, as
        /// DateTimeUtils.GetStartDateOfTheWeek returns it. Day 10 gives floor(10/7) = 1, odd, so
        /// false; day 15 gives 2, so true. Day -3 gives -1, and Math.Abs turns the negative
        /// remainder into 1, so false.
        /// </summary>
        bool IsDateInSyncWithStartTime(DateTime chosenDate)
        {
            var days = (chosenDate - DateTimeUtils.GetStartDateOfTheWeek(this.StartDate)).Days;
            var weeks = Math.Floor(days / 7d);
            
            return Math.Abs(weeks % 2) <= double.Epsilon;
        }

        /// <summary>
        /// Going back is allowed while the week containing CurrentWeekDate starts strictly after
        /// StartDate.
        /// </summary>
        bool IsPreviousWeekAvailable => DateTimeUtils.GetStartDateOfTheWeek(CurrentWeekDate).Date > StartDate;

	    /// <summary>
	    /// Going forward is allowed while the day 14 days after that week's start is still before
	    /// EndDate.
	    /// </summary>
	    bool IsNextWeekAvailable => DateTimeUtils.GetStartDateOfTheWeek(CurrentWeekDate).AddDays(2 * 7) < EndDate;

        /// <summary>
        /// Paging position; setting it from outside does not reload the page.
        /// </summary>
        public DateTime CurrentWeekDate { get; set; } = Tomorrow;

        /// <summary>
        /// Read again on each call, so it moves with the date.
        /// </summary>
        static DateTime Tomorrow => DateTime.Today.AddDays(1);

        #region Init
        
        /// <summary>
        /// InitializeComponent must come first, because the command wiring and the first page use
        /// the named XAML children.
        /// </summary>
        public DateTimePicker()
        {
            InitializeComponent();
            InitializedDateTimePicker();
        }

        void InitializedDateTimePicker()
        {
            InitializedCommands();
            InitializeBindings();
            InitializedStorage();
            // Uses whatever StartDate holds at construction, normally its default; a later
            // StartDate change runs UpdateDateList on this page.
            LoadDateList(StartDate);
        }

        #endregion
    }
}
