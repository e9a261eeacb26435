/*
 * Backs the screen that creates or edits a diary availability rule of one of three kinds: weekly
 * days repeated across a date range, a single one-off date, or an open day tied to a property.
 * Changing Date, DateFrom, DateTo or a day toggle re-runs CheckForConflicts against
 * AvailabilityDiaryRulesItems. Those changes, the time setters and UntilFurtherNotice also run
 * UpdateInfo, which recomputes the validation flags, CanSaveAvailability and the display texts.
 * GetAvailabilityType takes the current kind from AvailabilityItem when editing, otherwise from
 * the selected toggle in AvailabilityTypes, and SetSelectAvailabilityType shows or hides sections
 * to match. SaveAvailability turns the state into a one-off or repeated request for IDiaryService.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Diary.Models.Request;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Diary.Services;
using Dranono.Mobile.Services.Diary.Services.Interfaces;
using Dranono.Mobile.Services.Property.Models.Domain;
using Refit;

namespace Dranono.Mobile.Core.Diary.ViewModels
{
    public class AvailabilityDetailViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// These texts are both the labels shown on the type and day toggles and the keys that
        /// SetSelectAvailabilityType and GetAvailabilityType compare against, so a label change
        /// must keep all of those comparisons matching.
        /// </summary>
        private const string AvailabilityTypeRepeated = "Repeated";
        private const string AvailabilityTypeOneOff = "One-off";
        private const string AvailabilityTypeOpenDays = "Open days";
        private const string AvailabilityDaysMon = "Monday";
        private const string AvailabilityDaysTue = "Tuesday";
        private const string AvailabilityDaysWed = "Wednesday";
        private const string AvailabilityDaysThu = "Thursday";
        private const string AvailabilityDaysFri = "Friday";
        private const string AvailabilityDaysSat = "Saturday";
        private const string AvailabilityDaysSun = "Sunday";

        /// <summary>
        /// Stays null until a property with an address is selected, and GetAvailabilityType returns
        /// None while it is null and nothing is being edited.
        /// </summary>
        public List<ToggleItemViewModel> AvailabilityTypes { get; private set; }

        private readonly IDiaryService _diaryService;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        
        /// <summary>
        /// While true, CheckForConflicts does nothing, so AvailabilityTypeSwitch can reset several
        /// dates without a conflict pass after each one.
        /// </summary>
        private bool _isSwitchingTypes;

        public bool IsSwitchingTypes
        {
            get => _isSwitchingTypes;
            set => SetProperty(ref _isSwitchingTypes, value);
        }

        private bool _showChooseDate;

        public bool ShowChooseDate
        {
            get => _showChooseDate;
            set => SetProperty(ref _showChooseDate, value);
        }

        private bool _showChooseTime;

        public bool ShowChooseTime
        {
            get => _showChooseTime;
            set => SetProperty(ref _showChooseTime, value);
        }

        /// <summary>
        /// DateTime.MinValue marks a date or time as not set: UpdateInfo,
        /// UpdateDateAndDateFromAndToText and UpdateTimeText skip formatting such values.
        /// </summary>
        private DateTime _minDate = DateTime.MinValue;

        public DateTime MinDate
        {
            get => _minDate;
            set => SetProperty(ref _minDate, value);
        }

        private DateTime _maxDate = DateTime.MinValue;

        public DateTime MaxDate
        {
            get => _maxDate;
            set => SetProperty(ref _maxDate, value);
        }

        private DateTime _minEndDate = DateTime.MinValue;

        public DateTime MinEndDate
        {
            get => _minEndDate;
            set => SetProperty(ref _minEndDate, value);
        }

        private DateTime _date = DateTime.MinValue;

        /// <summary>
        /// Conflicts are checked before UpdateInfo runs, so CanSaveAvailability reads an
        /// IsNotInConflict value that already reflects the new date.
        /// </summary>
        public DateTime Date
        {
            get => _date;
            set
            {
                SetProperty(ref _date, value);
                CheckForConflicts();
                UpdateInfo();
            }
        }

        private DateTime _timeFrom = DateTime.MinValue;

        public DateTime TimeFrom
        {
            get => _timeFrom;
            set
            {
                SetProperty(ref _timeFrom, value);
                UpdateInfo();
            }
        }

        private string _timeFromText;

        public string TimeFromText
        {
            get => _timeFromText;
            set => SetProperty(ref _timeFromText, value);
        }

        private DateTime _timeTo = DateTime.MinValue;

        public DateTime TimeTo
        {
            get => _timeTo;
            set
            {
                SetProperty(ref _timeTo, value);
                UpdateInfo();
            }
        }

        private string _timeToText;

        public string TimeToText
        {
            get => _timeToText;
            set => SetProperty(ref _timeToText, value);
        }

        private string _dateText;

        public string DateText
        {
            get => _dateText;
            set => SetProperty(ref _dateText, value);
        }

        private string _timeText;

        public string TimeText
        {
            get => _timeText;
            set => SetProperty(ref _timeText, value);
        }

        private string _setAvailabilitySummary;

        public string SetAvailabilitySummary
        {
            get => _setAvailabilitySummary;
            set => SetProperty(ref _setAvailabilitySummary, value);
        }

        private bool _canSaveAvailability;

        public bool CanSaveAvailability
        {
            get => _canSaveAvailability;
            set => RaiseAndUpdate(ref _canSaveAvailability, value);
        }

        private bool _showSave;

        public bool ShowSave
        {
            get => _showSave;
            set => SetProperty(ref _showSave, value);
        }

        private bool _showInfo;

        public bool ShowInfo
        {
            get => _showInfo;
            set => SetProperty(ref _showInfo, value);
        }

        private bool _isEditingAvailability;

        public bool IsEditingAvailability
        {
            get => _isEditingAvailability;
            set => SetProperty(ref _isEditingAvailability, value);
        }

        private bool _isOpenDay;

        /// <summary>
        /// Once initialised, turning this on with exactly one diary property selects that property,
        /// because the open-day view then offers no property picker.
        /// </summary>
        public bool IsOpenDay
        {
            get => _isOpenDay;
            set
            {
                SetProperty(ref _isOpenDay, value);
                if (IsInitialised)
                {
                    if (DiarySimpleProperties?.Count == 1)
                    {
                        SelectedProperty = DiarySimpleProperties[0];
                    }
                }
            }
        }

        private bool _isRepeatedDay;

        public bool IsRepeatedDay
        {
            get => _isRepeatedDay;
            set => SetProperty(ref _isRepeatedDay, value);
        }

        private string _selectedPropertyAddress;

        public string SelectedPropertyAddress
        {
            get => _selectedPropertyAddress;
            set => SetProperty(ref _selectedPropertyAddress, value);
        }

        private List<DiaryProperty> _DiaryProperties;

        public List<DiaryProperty> DiaryProperties
        {
            get => _DiaryProperties;
            set => RaiseAndUpdate(ref _DiaryProperties, value);
        }

        private AvailabilityListItemViewModel _availabilityItem;

        public AvailabilityListItemViewModel AvailabilityItem
        {
            get => _availabilityItem;
            set => RaiseAndUpdate(ref _availabilityItem, value);
        }

        private SimplePropertyModel _selectedProperty;

        public SimplePropertyModel SelectedProperty
        {
            get => _selectedProperty;
            set => RaiseAndUpdate(ref _selectedProperty, value);
        }

        private bool _showPropertyAddressSummary;

        public bool ShowPropertyAddressSummary
        {
            get => _showPropertyAddressSummary;
            set => SetProperty(ref _showPropertyAddressSummary, value);
        }

        private List<SimplePropertyModel> _diarySimpleProperties;

        public List<SimplePropertyModel> DiarySimpleProperties
        {
            get => _diarySimpleProperties;
            set => RaiseAndUpdate(ref _diarySimpleProperties, value);
        }

        private bool _allowPropertySelection;

        public bool AllowPropertySelection
        {
            get => _allowPropertySelection;
            set => SetProperty(ref _allowPropertySelection, value);
        }

        private bool _showOpenDayPropertyInfo;

        public bool ShowOpenDayPropertyInfo
        {
            get => _showOpenDayPropertyInfo;
            set => SetProperty(ref _showOpenDayPropertyInfo, value);
        }

        private bool _showAvailabilityDays;

        public bool ShowAvailabilityDays
        {
            get => _showAvailabilityDays;
            set => SetProperty(ref _showAvailabilityDays, value);
        }

        public List<ToggleItemViewModel> AvailabilityDays { get; private set; }

        private bool _showChooseDates;

        public bool ShowChooseDates
        {
            get => _showChooseDates;
            set => SetProperty(ref _showChooseDates, value);
        }

        /// <summary>
        /// Resolved from the IoC container when the view model is constructed rather than injected,
        /// and used for all date labels.
        /// </summary>
        private readonly IDateFormatter _dateFormatter = Services.InversionOfControl.IoC.Container.Get<IDateFormatter>();
        private bool _showDaysSet;

        public bool ShowDaysSet
        {
            get => _showDaysSet;
            set => RaiseAndUpdate(ref _showDaysSet, value);
        }

        private DateTime _dateFrom = DateTime.MinValue;

        /// <summary>
        /// The start of a repeated range: it drives the out-of-range day check and, for the
        /// repeated type, the lower bound of the conflict window.
        /// </summary>
        public DateTime DateFrom
        {
            get => _dateFrom;
            set
            {
                RaiseAndUpdate(ref _dateFrom, value);
                CheckForConflicts();
                UpdateInfo();
            }
        }

        private string _dateFromText;

        public string DateFromText
        {
            get => _dateFromText;
            set => SetProperty(ref _dateFromText, value);
        }

        private DateTime _dateTo = DateTime.MinValue;

        public DateTime DateTo
        {
            get => _dateTo;
            set
            {
                RaiseAndUpdate(ref _dateTo, value);
                CheckForConflicts();
                UpdateInfo();
            }
        }

        private string _dateToText;

        public string DateToText
        {
            get => _dateToText;
            set => RaiseAndUpdate(ref _dateToText, value);
        }

        private bool _untilFurtherNotice;

        /// <summary>
        /// When true, a repeated rule has no end date: the out-of-range day check is skipped,
        /// DateText ends in "Until further notice" and the request sends a null ToDate.
        /// </summary>
        public bool UntilFurtherNotice
        {
            get => _untilFurtherNotice;
            set
            {
                RaiseAndUpdate(ref _untilFurtherNotice, value);
                UpdateInfo();
            }
        }

        private bool _isEndDatePriorToStart;

        public bool IsEndDatePriorToStart
        {
            get => _isEndDatePriorToStart;
            set => RaiseAndUpdate(ref _isEndDatePriorToStart, value);
        }

        private bool _isDaysOutOfRange;

        public bool IsDaysOutOfRange
        {
            get => _isDaysOutOfRange;
            set => RaiseAndUpdate(ref _isDaysOutOfRange, value);
        }

        private string _isDaysOutOfRangeText = string.Empty;

        public string IsDaysOutOfRangeText
        {
            get => _isDaysOutOfRangeText;
            set => RaiseAndUpdate(ref _isDaysOutOfRangeText, value);
        }

        private string _daysSetText = string.Empty;

        public string DaysSetText
        {
            get => _daysSetText;
            set => RaiseAndUpdate(ref _daysSetText, value);
        }

        private bool _isEndTimePriorToStart;

        public bool IsEndTimePriorToStart
        {
            get => _isEndTimePriorToStart;
            set => RaiseAndUpdate(ref _isEndTimePriorToStart, value);
        }

        /// <summary>
        /// Existing rules that CheckForConflicts compares against; while this is null,
        /// CheckForConflicts does nothing.
        /// </summary>
        public List<DiaryRule> AvailabilityDiaryRulesItems { get; set; }
        public List<DiaryRule> AvailabilityDiaryConflictsItems { get; set; }

        /// <summary>
        /// Starts true so a new screen can be saved until a conflict is found; only
        /// AddConflictedDiaryItem sets it false and only CheckForConflicts resets it.
        /// </summary>
        private bool _isNotInConflict = true;

        public bool IsNotInConflict
        {
            get => _isNotInConflict;
            set => RaiseAndUpdate(ref _isNotInConflict, value);
        }

        /// <summary>
        /// Each getter builds a new command instance that wraps the private handler below.
        /// </summary>
        public IMvxCommand<ToggleItemViewModel> SelectAvailabilityTypeCommand => new MvxCommand<ToggleItemViewModel>(SelectAvailabilityType);
        public IMvxCommand<ToggleItemViewModel> SelectAvailabilityDayCommand => new MvxCommand<ToggleItemViewModel>(SelectAvailabilityDay);
        public IMvxAsyncCommand NavigateToConflicsCommand => new MvxAsyncCommand(NavigateToConflicts);
        public IMvxAsyncCommand NavigateToHelpCommand => new MvxAsyncCommand(NavigateToAvailabilityHelp);
        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(SaveAvailability);
        public IMvxAsyncCommand SelectPropertyCommand => new MvxAsyncCommand(ShowSelectProperty);

        public AvailabilityDetailViewModel(IDiaryService diaryService, IDateTimeWrapper dateTimeWrapper)
        {
            _diaryService = diaryService;
            _dateTimeWrapper = dateTimeWrapper;
            
            PageTitle = "Set availability";

            // The ids follow System.DayOfWeek numbering, with Sunday as 0, because
            // UpdateAvailableDaysBasedOnDate intersects them with (int)DayOfWeek and casts them
            // back to read day names.
            AvailabilityDays = new List<ToggleItemViewModel>()
            {
                new ToggleItemViewModel(){Id = 1, Text = AvailabilityDaysMon},
                new ToggleItemViewModel(){Id = 2, Text = AvailabilityDaysTue},
                new ToggleItemViewModel(){Id = 3, Text = AvailabilityDaysWed},
                new ToggleItemViewModel(){Id = 4, Text = AvailabilityDaysThu},
                new ToggleItemViewModel(){Id = 5, Text = AvailabilityDaysFri},
                new ToggleItemViewModel(){Id = 6, Text = AvailabilityDaysSat},
                new ToggleItemViewModel(){Id = 0, Text = AvailabilityDaysSun}
            };

            AvailabilityDiaryConflictsItems = new List<DiaryRule>();

            // Runs before IsInitialised is set, so the date setters it triggers format texts but
            // skip the conflict check.
            InitialSetup();
        }

        /// <summary>
        /// Converts DiaryProperties into DiarySimpleProperties and selects the first one if none is
        /// set yet, which also builds AvailabilityTypes. AvailabilityItem is then applied for
        /// editing, and the flag is set last so no conflict check runs on a half-built state.
        /// </summary>
        public override async Task Initialize()
        {
            if (DiaryProperties?.Count > 0)
            {
                DiarySimpleProperties = GetDiaryProperties(DiaryProperties);
                if (SelectedProperty == null && DiarySimpleProperties != null)
                {
                    var property = DiarySimpleProperties.FirstOrDefault();
                    if (property != null)
                    {
                        SetSelectedProperty(property.Id);
                    }
                }
            }
            
            if (AvailabilityItem != null)
            {
                SetupEditedAvailability();
            }

            IsInitialised = true;
            
            await Task.FromResult(true);
        }

        private void InitialSetup()
        {
            // Defaults are relative to tomorrow's UTC date: the one-off date and repeated start
            // are tomorrow, the repeated end is five days later, the end picker's minimum is one
            // day after the start and the pickers allow five years ahead.
            Date = _dateTimeWrapper.UtcNow.Date.AddDays(1);
            DateFrom = _dateTimeWrapper.UtcNow.Date.AddDays(1);
            DateTo = _dateTimeWrapper.UtcNow.Date.AddDays(6);
            MinDate = Date;
            MaxDate = MinDate.AddYears(5);
            MinEndDate = Date.AddDays(1);
            
            // TimeFrom is set before TimeTo, and UpdateTimeText waits for both to be non-MinValue,
            // so the time text appears only after TimeTo is set (09:00 and 20:00 here).
            TimeFrom = new DateTime(Date.Year, Date.Month, Date.Day).AddHours(9);
            TimeTo = TimeFrom.Date.AddHours(20);
        }
        
        private void SetupEditedAvailability()
        {
            // The friendly name of the edited rule's type has to equal one of the type label
            // constants for a branch to match; otherwise the final branch hides the date, time,
            // save and info sections.
            SetSelectAvailabilityType(EnumHelper.ToFriendly(GetAvailabilityType()));

            var timeFromText = "";
            var timeToText = "";

            if (AvailabilityItem.DiaryRuleItem.Slots != null && AvailabilityItem.DiaryRuleItem.Slots.Any())
            {
                var slot = AvailabilityItem.DiaryRuleItem.Slots.FirstOrDefault();

                // A slot such as "09:00 - 17:30" splits on " - " into "09:00" and "17:30". With
                // fewer than two parts both texts stay empty, the parse below fails and the
                // default times are kept.
                var times = slot?.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);

                if (times?.Count() > 1)
                {
                    timeFromText = times[0];
                    timeToText = times[1];
                }
            }

            // Every day is cleared first, so a rule with no Days leaves no day selected.
            foreach (var day in AvailabilityDays)
            {
                day.IsSelected = false;
            }

            if (AvailabilityItem.DiaryRuleItem.Days != null && AvailabilityItem.DiaryRuleItem.Days.Any())
            {
                // The same toggle objects are kept and each one is marked selected when the rule's
                // Days contains its id.
                AvailabilityDays = AvailabilityDays.Select(item =>
                    { 
                        item.IsSelected = AvailabilityItem.DiaryRuleItem.Days.Contains(item.Id);
                        return item; 
                    }).ToList();
            }

            Date = AvailabilityItem.DiaryRuleItem.DateFrom;
            DateFrom = AvailabilityItem.DiaryRuleItem.DateFrom;
            // An open-ended rule has no DateTo, so DateTo stays MinValue and UntilFurtherNotice
            // turns on. UpdateDateAndDateFromAndToText then leaves DateToText untouched.
            DateTo = AvailabilityItem.DiaryRuleItem.DateTo ?? DateTime.MinValue;
            UntilFurtherNotice = !AvailabilityItem.DiaryRuleItem.DateTo.HasValue;

            MinDate = Date;
            MaxDate = MinDate.AddYears(5);
            MinEndDate = Date.AddDays(1);

            // "hh\\:mm" is an exact TimeSpan format with two-digit hours and minutes, so "09:00"
            // parses to 9 hours. Both times must parse or neither is applied.
            if (TimeSpan.TryParseExact(timeFromText, "hh\\:mm", null, out var timeFrom)
                && TimeSpan.TryParseExact(timeToText, "hh\\:mm", null, out var timeTo))
            {
                // The parsed times are anchored to today's UTC date rather than to Date. Only
                // their clock part is used, both in the TimeFrom > TimeTo check and in the HH:mm
                // slot text.
                TimeFrom = _dateTimeWrapper.UtcNow.Date.Add(timeFrom);
                TimeTo = _dateTimeWrapper.UtcNow.Date.Add(timeTo);
            }
        }

        /// <summary>
        /// Rebuilds the type toggles for the chosen property. Repeated and One-off are always
        /// offered, and Open days only when the property has no accompanied viewings.
        /// </summary>
        private void SetAvailabilityTypes(SimplePropertyModel simpleProperty)
        {
            if (simpleProperty == null)
            {
                return;
            }
            AvailabilityTypes?.Clear();

            // New toggle objects replace the old list, so a selection made on the previous items
            // does not carry over.
            AvailabilityTypes = new List<ToggleItemViewModel>()
            {
                new ToggleItemViewModel()
                {
                    Text = AvailabilityTypeRepeated
                },
                new ToggleItemViewModel()
                {
                    Text = AvailabilityTypeOneOff
                }
            };

            if (!simpleProperty.HasAccompaniedViewings)
            {
                var openDayItem = new ToggleItemViewModel()
                {
                    Text = AvailabilityTypeOpenDays
                };

                AvailabilityTypes.Add(openDayItem);
            }

            if (IsEditingAvailability)
            {
                // Preselects the toggle whose text equals the friendly name of the current type.
                AvailabilityTypes = AvailabilityTypes.Select(item =>
                {
                    item.IsSelected = item.Text == EnumHelper.ToFriendly(GetAvailabilityType());
                    return item;
                }).ToList();
            }
        }

        /// <summary>
        /// AvailabilityTypeSwitch runs first so the dates and times reset, editing state is dropped
        /// and AvailabilityItem is cleared. GetAvailabilityType then reads the toggle that is
        /// selected here.
        /// </summary>
        private void SelectAvailabilityType(ToggleItemViewModel selectedItem)
        {
            AvailabilityTypeSwitch();

            foreach (var item in AvailabilityTypes)
            {
                item.IsSelected = false;
            }

            foreach (var item in AvailabilityDays)
            {
                item.IsSelected = false;
            }

            selectedItem.IsSelected = true;
            // Setting this runs UpdateInfo. SetSelectAvailabilityType runs it again once the new
            // type's flags are in place.
            UntilFurtherNotice = false;
            SetSelectAvailabilityType(selectedItem.Text);
            // No conflict pass runs when the selected text matches none of the type labels.
            if (GetAvailabilityType() != Services.Common.Enums.AvailabilityTypes.None)
            {
                CheckForConflicts();
            }
        }

        /// <summary>
        /// Toggles one weekday, then refreshes conflicts, the short "Mon  Wed" summary and the save
        /// state in that order, so CanSaveAvailability sees the new conflict result.
        /// </summary>
        private void SelectAvailabilityDay(ToggleItemViewModel selectedItem)
        {
            selectedItem.IsSelected = !selectedItem.IsSelected;
            CheckForConflicts();
            UpdateDaysSet();
            UpdateInfo();
        }

        /// <summary>
        /// Sets which sections the view shows for the chosen type label, then refreshes the info
        /// and days texts.
        /// </summary>
        private void SetSelectAvailabilityType(string itemText)
        {
            if (itemText == AvailabilityTypeOneOff)
            {
                ShowChooseDate = true;
                ShowChooseTime = true;
                ShowInfo = true;
                ShowSave = true;
                SetAvailabilitySummary = "You’re setting one off availability for:";
                IsOpenDay = false;
                IsRepeatedDay = false;
                ShowPropertyAddressSummary = false;
                ShowOpenDayPropertyInfo = false;
                AllowPropertySelection = false;
                ShowAvailabilityDays = false;
                ShowChooseDates = false;
            }
            else if (itemText == AvailabilityTypeOpenDays)
            {
                ShowChooseDate = true;
                ShowChooseTime = true;
                ShowInfo = true;
                ShowSave = true;
                SetAvailabilitySummary = "You’re setting an open-day for:";
                // The IsOpenDay setter may select the only property. The three counts below
                // resolve to false when DiarySimpleProperties is null. With one property its info
                // is shown without a picker, with two or more a picker is allowed, and with at
                // least one the address summary is shown.
                IsOpenDay = true;
                IsRepeatedDay = false;
                ShowOpenDayPropertyInfo = DiarySimpleProperties?.Count == 1;
                AllowPropertySelection = DiarySimpleProperties?.Count > 1;
                ShowPropertyAddressSummary = DiarySimpleProperties?.Count >= 1;
                ShowAvailabilityDays = false;
                ShowChooseDates = false;
            }
            else if (itemText == AvailabilityTypeRepeated)
            {
                SetAvailabilitySummary = "You’re setting repeating availability for:";
                ShowAvailabilityDays = true;
                ShowChooseDates = true;
                ShowChooseTime = true;
                ShowSave = true;
                ShowInfo = true;
                IsRepeatedDay = true;
                ShowChooseTime = true;
                ShowChooseDate = false;
                IsOpenDay = false;
                AllowPropertySelection = false;
                ShowPropertyAddressSummary = false;
                ShowOpenDayPropertyInfo = false;
            }
            else
            {
                ShowChooseDate = false;
                ShowChooseTime = false;
                ShowInfo = false;
                ShowSave = false;
                IsOpenDay = false;
                IsRepeatedDay = false;
                ShowPropertyAddressSummary = false;
                AllowPropertySelection = false;
                ShowAvailabilityDays = false;
            }

            UpdateInfo();
            UpdateDaysSet();
        }

        /// <summary>
        /// Returns every date and time to the InitialSetup defaults and drops any edited rule, so a
        /// type change always starts a new rule. Holding IsSwitchingTypes true keeps the Date,
        /// DateFrom and DateTo setters from running conflict checks on intermediate values.
        /// </summary>
        private void AvailabilityTypeSwitch()
        {
            IsSwitchingTypes = true;
            
            AvailabilityItem = null;
            IsEditingAvailability = false;
            Date = _dateTimeWrapper.UtcNow.Date.AddDays(1);
            DateFrom = _dateTimeWrapper.UtcNow.Date.AddDays(1);
            DateTo = _dateTimeWrapper.UtcNow.Date.AddDays(6);
            MinDate = Date;
            MaxDate = MinDate.AddYears(5);
            MinEndDate = Date.AddDays(1);

            // The start time here carries DateTimeKind.Utc, which affects how GetTimeFrom and
            // GetTimeTo format it on non-Android devices.
            TimeFrom = new DateTime(Date.Year, Date.Month, Date.Day, 0, 0, 0, DateTimeKind.Utc).AddHours(9);
            TimeTo = TimeFrom.Date.AddHours(20);

            IsSwitchingTypes = false;
        }

        private void UpdateDaysSet()
        {
            // Takes the first three letters of each selected day's label, in AvailabilityDays
            // order, and joins them with two spaces: Monday and Wednesday give "Mon  Wed".
            DaysSetText = string.Join("  ", AvailabilityDays.Where(x=>x.IsSelected).Select(x=>x.Text.Substring(0,3)));
            ShowDaysSet = !string.IsNullOrEmpty(DaysSetText);
        }

        /// <summary>
        /// Recomputes validation and labels for the current type. Repeated saving needs no
        /// conflict, at least one day, no day outside the range, DateFrom strictly before DateTo
        /// and TimeFrom not after TimeTo. Other types need only no conflict and valid times. Equal
        /// times pass because the comparison is strict.
        /// </summary>
        private void UpdateInfo()
        {
            if (GetAvailabilityType() == Services.Common.Enums.AvailabilityTypes.Repeated)
            {
                IsEndTimePriorToStart = TimeFrom > TimeTo;
                UpdateAvailableDaysBasedOnDate();
                // Any date left at MinValue skips the order check. A start and end on the same day
                // count as prior because of >=.
                IsEndDatePriorToStart = DateFrom != DateTime.MinValue && DateTo != DateTime.MinValue && DateFrom >= DateTo;
                CanSaveAvailability = IsNotInConflict && AvailabilityDays.Exists(x => x.IsSelected) && !IsDaysOutOfRange &&
                                      !IsEndDatePriorToStart && !IsEndTimePriorToStart;
                UpdateDateAndDateFromAndToText();
            }
            else
            {
                IsEndTimePriorToStart = TimeFrom > TimeTo;
                IsEndDatePriorToStart = false;
                CanSaveAvailability = IsNotInConflict && !IsEndTimePriorToStart;
                if (Date != DateTime.MinValue)
                {
                    DateText = _dateFormatter.ToString(Date, DateTimeFormat.ShortDayMonthLongDayName);
                }
            }

            UpdateTimeText();
        }

        /// <summary>
        /// Builds "&lt;from&gt; - &lt;to&gt;" or "&lt;from&gt; - Until further notice". A MinValue
        /// DateTo keeps the previous DateToText.
        /// </summary>
        private void UpdateDateAndDateFromAndToText()
        {
            if (DateFrom != DateTime.MinValue)
            {
                DateFromText = _dateFormatter.ToString(DateFrom, DateTimeFormat.ShortDayMonthLongDayName);
            }

            if (DateTo != DateTime.MinValue)
            {
                DateToText = _dateFormatter.ToString(DateTo, DateTimeFormat.ShortDayMonthLongDayName);
            }

            if (UntilFurtherNotice)
            {
                DateText = $"{DateFromText} - Until further notice";
            }
            else
            {
                DateText = $"{DateFromText} - {DateToText}";
            }           
        }

        private void UpdateTimeText()
        {
            if (TimeFrom != DateTime.MinValue && TimeTo != DateTime.MinValue)
            {
                TimeFromText = GetTimeFrom();
                TimeToText = GetTimeTo();
                TimeText = TimeFromText + " - " + TimeToText;
            }
        }

        /// <summary>
        /// Flags selected weekdays that never occur between DateFrom and DateTo. If DateFrom is a
        /// Tuesday, DateTo the Thursday after, and Friday and Saturday are selected, the text reads
        /// "Fri, Sat falls outside the date range you have chosen".
        /// </summary>
        private void UpdateAvailableDaysBasedOnDate()
        {
            var days = GetDaysNotInRange();
            IsDaysOutOfRange = false;
            var outOfRangeDaysIds = AvailabilityDays.Where(x => x.IsSelected).Select(x => x.Id).Intersect(days.Select(day => (int)day));
            // IsDaysOutOfRange is cleared first, so the flag only stays set while such a day is
            // still selected. IsDaysOutOfRangeText keeps its last value when the flag clears.
            var selectedDaysIds = outOfRangeDaysIds as int[] ?? outOfRangeDaysIds.ToArray();
            if (!UntilFurtherNotice && selectedDaysIds.Any())
            {
                var daysName = selectedDaysIds.Select(day => ((DayOfWeek) day).ToString().Substring(0, Math.Min(3,((DayOfWeek) day).ToString().Length))).ToArray();
                IsDaysOutOfRange = true;
                IsDaysOutOfRangeText = $"{string.Join(", ", daysName)} falls outside the date range you have chosen";
            }
        }

        /// <summary>
        /// For each weekday from Sunday to Saturday, steps forward from DateFrom to that weekday's
        /// first occurrence. The day counts as not in range when that date is past DateTo: with
        /// DateFrom on a Tuesday and DateTo on the Thursday after, Friday to Monday are returned.
        /// </summary>
        private List<DayOfWeek> GetDaysNotInRange()
        {
            var daysNotInRange = new List<DayOfWeek>();

            for (DayOfWeek day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
            {
                var datePaster = DateFrom;
                while (datePaster.DayOfWeek != day)
                {
                    datePaster = datePaster.AddDays(1);
                }

                if (datePaster < DateFrom || datePaster > DateTo)
                {
                    daysNotInRange.Add(day);
                }
            }

            return daysNotInRange;
        }

        /// <summary>
        /// Rebuilds the conflict list from scratch on each call. The checked window is DateFrom to
        /// DateTo for the repeated type and the single Date otherwise. The rule being edited is
        /// skipped so it never conflicts with itself.
        /// </summary>
        public void CheckForConflicts()
        {
            if (IsInitialised && !IsSwitchingTypes && AvailabilityDiaryRulesItems != null)
            {
                AvailabilityDiaryConflictsItems.Clear();
                IsNotInConflict = true;
                var repeatedDateFrom = GetAvailabilityType() == Services.Common.Enums.AvailabilityTypes.Repeated ? DateFrom : Date;
                var repeatedDateTo = GetAvailabilityType() == Services.Common.Enums.AvailabilityTypes.Repeated ? DateTo : Date;
                foreach (var diaryRule in AvailabilityDiaryRulesItems)
                {
                    if (AvailabilityItem != null)
                    {
                        if (diaryRule.Id == AvailabilityItem.DiaryRuleItem.Id)
                        {
                            continue;
                        }
                    }

                    // Existing repeated rules are checked by range overlap and weekday. Any other
                    // existing rule conflicts only when its DateFrom falls on the same calendar
                    // day as Date.
                    if (diaryRule.GetAvailabilityType() == Services.Common.Enums.AvailabilityTypes.Repeated)
                    {
                        CheckConflictedDaysForRepeatedType(diaryRule, repeatedDateFrom, repeatedDateTo);
                    }
                    else
                    {
                        if (Date.Date == diaryRule.DateFrom.Date)
                        {
                            AddConflictedDiaryItem(diaryRule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For the repeated type, returns the weekdays of DateFrom and DateTo. Otherwise returns
        /// Date's weekday with the second value left at -1.
        /// </summary>
        private (int, int) GetSelectedDays()
        {
            var first = -1;
            var second = -1;
            if (GetAvailabilityType() == Services.Common.Enums.AvailabilityTypes.Repeated)
            {
                first = (int) DateFrom.DayOfWeek;
                second = (int) DateTo.DayOfWeek;

            }
            else
            {
                first = (int) Date.DayOfWeek;
            }

            return (first, second);
        }

        /// <summary>
        /// The ranges overlap when the new start is on or before the rule's end (or the rule is
        /// open-ended) and the new end is on or after the rule's start. An open-ended rule starting
        /// on a Monday overlaps any later range, and if it covers Wednesday (id 3) while Wednesday
        /// is selected here, it is a conflict.
        /// </summary>
        private void CheckConflictedDaysForRepeatedType(DiaryRule diaryItem, DateTime dateFrom, DateTime dateTo)
        {
            if ((!diaryItem.DateTo.HasValue || dateFrom.Date <= diaryItem.DateTo.Value.Date) && dateTo.Date >= diaryItem.DateFrom.Date)
            {
                if (AvailabilityDays.Exists(x => x.IsSelected))
                {
                    if (diaryItem.Days.Any(item =>
                        AvailabilityDays.Where(x => x.IsSelected).Select(x => x.Id)
                            .Contains(item)))
                    {
                        AddConflictedDiaryItem(diaryItem);
                    }
                }
                else
                {
                    // With no day toggled and a non-repeated type, the weekday of Date is compared
                    // with the rule's days instead.
                    if (GetAvailabilityType() != Services.Common.Enums.AvailabilityTypes.Repeated)
                    {
                        var days = GetSelectedDays();
                        if (diaryItem.Days.Any() &&
                            (diaryItem.Days.Contains(days.Item1) || diaryItem.Days.Contains(days.Item2)))
                        {
                            AddConflictedDiaryItem(diaryItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores a rule whose Id is already listed, so a rule found by more than one check
        /// appears once.
        /// </summary>
        private void AddConflictedDiaryItem(DiaryRule item)
        {
            if (AvailabilityDiaryConflictsItems.Exists(x => x.Id == item.Id))
            {
                return;
            }

            IsNotInConflict = false;

            AvailabilityDiaryConflictsItems.Add(item);
        }

        /// <summary>
        /// On Android, the clock value is formatted as it is. Elsewhere it goes through
        /// ToUniversalTime first, which leaves a Utc-kind value unchanged and treats Local or
        /// Unspecified kinds as local time.
        /// </summary>
        private string GetTimeFrom()
        {
            return _deviceService.IsAndroid() ? TimeFrom.ToString("HH:mm") : TimeFrom.ToUniversalTime().ToString("HH:mm");
        }

        private string GetTimeTo()
        {
            return _deviceService.IsAndroid() ? TimeTo.ToString("HH:mm") : TimeTo.ToUniversalTime().ToString("HH:mm");
        }

        /// <summary>
        /// Shows the loading dialog, sends the request and on success navigates back. A 400
        /// response shows the server's validation message when it has one, and other failures show
        /// a generic toast. The finally block always publishes the availability refresh and hides
        /// the dialog, even after the early returns.
        /// </summary>
        private async Task SaveAvailability()
        {
            try
            {
                _messageDialog.ShowLoadingDialog("Processing...");

                // IsRepeatedDay and IsOpenDay are the flags set by SetSelectAvailabilityType, so
                // the request type follows the last applied type label.
                var request = IsRepeatedDay
                    ? CreateRepeatedAvailabilityRequest()
                    : CreateOneOffAvailabilityRequest(IsOpenDay);

                var response = await _diaryService.SetAvailabilityRule(DiaryServiceOptionsHelper.UserTaskJson, request);
                if (response.IsSuccessStatusCode)
                {
                    _navigationService.GoBackView();
                }
                else
                {
                    if (response.Error?.InnerException != null)
                    {
                        _eventTrackerService.TrackException(response.Error.InnerException, new Dictionary<string, string>());
                    }

                    if ((response.Error as ApiException)?.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        var contentAsAsync =
                            await ((ApiException)response.Error).GetContentAsAsync<Services.Common.Models.Response.ValidationErrorResponseModel>();

                        if (contentAsAsync != null && contentAsAsync.HasValidationError)
                        {
                            _messageDialog.ShowToast(contentAsAsync.Message);
                            return;
                        }

                        _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                        return;
                    }

                    _messageDialog.ShowToast("An unexpected error has occurred, please try again.");
                }

                // Reached after success and after non-400 failures, but skipped by both returns in
                // the 400 branch.
                _appMessagingCenter.PublishDiaryEventDeletedMessage(this);
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, new Dictionary<string, string>());
                _messageDialog.ShowToast("Something went wrong");
            }
            finally
            {
                _appMessagingCenter.PublishRefreshAvailabilityMessage(this);
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Does nothing with no conflicts. If the conflicts screen returns an int, the rule with
        /// that id is dropped from the local list and conflicts and save state are recomputed, so
        /// that rule no longer blocks saving.
        /// </summary>
        private async Task NavigateToConflicts()
        {
            if (!AvailabilityDiaryConflictsItems.Any())
            {
                return;
            }

            var parameterToSend = new Dictionary<string, object>
            {
                {"AvailabilityDiaryConflicts", AvailabilityDiaryConflictsItems}
            };
            _eventTrackerService.TrackEvent("AvailabilityEnterConflicts");
            var response = await _navigationService.NavigateWithResult<AvailabilityDiaryConflictsViewModel>(parameterToSend);
            if (response is int availabilityId)
            {
                AvailabilityDiaryRulesItems.RemoveAll(x => x.Id == availabilityId);
                _appMessagingCenter.PublishRefreshAvailabilityMessage(this);
                CheckForConflicts();
                UpdateDaysSet();
                UpdateInfo();
            }
        }

        private async Task NavigateToAvailabilityHelp()
        {
            await _navigationService.Navigate<AvailabilityHelpViewModel>();
        }

        private DiaryRuleRequestModel CreateOneOffAvailabilityRequest(bool isOpenDay)
        {
            // Keeps Date's clock value and ticks but marks it as UTC.
            var oneOffDate = new DateTime(Date.Ticks, DateTimeKind.Utc);
            var timeFrom = GetTimeFrom();
            var timeTo = GetTimeTo();
            // Open days become SingleOpenDay and one-off dates SingleAvailability. Only open days
            // carry a PropertyId, and only when a property is selected.
            var eventType = isOpenDay ? Services.Common.Enums.EventType.SingleOpenDay : Services.Common.Enums.EventType.SingleAvailability;
            var request = new DiaryRuleRequestModel()
            {
                EventType = eventType,
                Slots = $"{timeFrom} - {timeTo}",
                OneOffDates = new List<DateTime>() { oneOffDate }
            };

            if (isOpenDay && SelectedProperty != null)
            {
                request.PropertyId = SelectedProperty.Id;
            }

            return request;
        }

        /// <summary>
        /// Repeated rules also use the SingleAvailability event type, distinguished by FromDate,
        /// ToDate and Days. Days are DayOfWeek-style ids, Sunday being 0, and the slot text is
        /// "HH:mm - HH:mm", such as "09:00 - 20:00".
        /// </summary>
        private DiaryRuleRequestModel CreateRepeatedAvailabilityRequest()
        {
            var timeFrom = GetTimeFrom();
            var timeTo = GetTimeTo();
            var diaryRuleRequestModel = new DiaryRuleRequestModel()
            {
                EventType = Services.Common.Enums.EventType.SingleAvailability,
                FromDate = DateFrom,
                ToDate = UntilFurtherNotice ? (DateTime?)null : DateTo,
                Days = AvailabilityDays.Where(x => x.IsSelected).Select(x => x.Id).ToArray(),
                Slots = $"{timeFrom} - {timeTo}"
            };

            // AvailabilityTypeSwitch clears AvailabilityItem, so after a type change the request
            // carries no Id.
            if (AvailabilityItem != null) //this is when we are editing the Repeat Availability
            {
                diaryRuleRequestModel.Id = AvailabilityItem.RuleId;
            }

            return diaryRuleRequestModel;
        }

        /// <summary>
        /// Maps each diary property to a SimplePropertyModel, putting the whole address into Line1
        /// and copying the accompanied-viewings flag that decides whether open days are offered.
        /// </summary>
        private List<SimplePropertyModel> GetDiaryProperties(IList<DiaryProperty> diaryProperties)
        {
            var result = new List<SimplePropertyModel>();
            foreach (var diaryProperty in diaryProperties)
            {
                var property = new SimplePropertyModel()
                {
                    Id = diaryProperty.Id,
                    Address = new SimpleAddressModel()
                    {
                        Line1 = diaryProperty.Address
                    },
                    HasAccompaniedViewings = diaryProperty.AccompaniedViewings
                };

                result.Add(property);
            }

            return result;
        }

        /// <summary>
        /// Offers only properties without accompanied viewings, matching SetAvailabilityTypes,
        /// which adds the open-day option only for those.
        /// </summary>
        private async Task ShowSelectProperty()
        {
            var items = new List<PropertySelectionListItem>();

            foreach (var property in DiarySimpleProperties)
            {
                if (!property.HasAccompaniedViewings)
                {
                    items.Add(new PropertySelectionListItem(property));
                }              
            }
          
            var parameters = new Dictionary<string, object>()
            {
                {"Items", items}
            };

            // Any result that is not a PropertySelectionListItem, such as a cancelled selection,
            // leaves the current property unchanged.
            if (await _navigationService.NavigateWithResult<PropertySelectionListViewModel>(parameters) 
                is PropertySelectionListItem result)
            {
                SetSelectedProperty(result.PropertyId);
            }
        }

        /// <summary>
        /// An unknown id sets SelectedProperty to null. A property is only shown and given type
        /// toggles when it has an address.
        /// </summary>
        private void SetSelectedProperty(int propertyId)
        {
            SelectedProperty = DiarySimpleProperties.Find(x => x.Id == propertyId);

            if (SelectedProperty?.Address != null)
            {
                SetPropertyAddressDetails(SelectedProperty);
                SetAvailabilityTypes(SelectedProperty);
            }
        }

        private void SetPropertyAddressDetails(SimplePropertyModel simpleProperty)
        {
            if (simpleProperty?.Address == null)
            {
                return;
            }

            SelectedPropertyAddress = SelectedProperty.Address.FormattedAddress;
        }

        /// <summary>
        /// An edited rule decides the type. Otherwise the first selected toggle whose text matches
        /// a type label decides it, and None is returned when neither applies.
        /// </summary>
        public AvailabilityTypes GetAvailabilityType()
        {
            if (AvailabilityItem != null)
            {
                return AvailabilityItem.DiaryRuleItem.GetAvailabilityType();
            }
            else if (AvailabilityTypes != null)
            {
                foreach (var item in AvailabilityTypes)
                {
                    if (item.IsSelected)
                    {
                        if (item.Text == AvailabilityTypeRepeated)
                        {
                            return Services.Common.Enums.AvailabilityTypes.Repeated;
                        }
                        else if (item.Text == AvailabilityTypeOneOff)
                        {
                            return Services.Common.Enums.AvailabilityTypes.One_Off;
                        }
                        else if (item.Text == AvailabilityTypeOpenDays)
                        {
                            return Services.Common.Enums.AvailabilityTypes.Open_Days;
                        }
                    }
                }
            }

            return Services.Common.Enums.AvailabilityTypes.None;
        }
    }
}
