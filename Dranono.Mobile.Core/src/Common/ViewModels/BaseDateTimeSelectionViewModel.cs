/*
 * Base view model for date and time pickers. It holds a window of selectable dates, from tomorrow
 * to 42 days from today, a default date, and two maps from each date to its time slots: the chosen
 * ones and all of them. Subclasses fill in the two empty virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Controls.DateTimeControls.ViewModels;
using Dranono.Mobile.Core.Common.Views;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Shared;
using Dranono.Mobile.Shared.Common.Extensions;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class BaseDateTimeSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// These initializers read DateTime.Today when the object is constructed, so the window
        /// starts from the day the view model is created.
        /// </summary>
        private DateTime _startDate = DateTime.Today.AddDays(1);
        private DateTime _defaultDate = DateTime.Today.AddDays(1);
        private DateTime _endDate = DateTime.Today.AddDays(DefaultDaysAvailable);
        /// <summary>
        /// Keyed by DateTime, so a lookup only hits when the key's ticks match exactly.
        /// </summary>
        private Dictionary<DateTime, ObservableCollection<TimeViewModel>> _selectedDateTimes;
        private Dictionary<DateTime, ObservableCollection<TimeViewModel>> _allDateTimes;

        private const int DefaultDaysAvailable = 42;

        public BaseDateTimeSelectionViewModel()
        {
            _selectedDateTimes = new Dictionary<DateTime, ObservableCollection<TimeViewModel>>();
            _allDateTimes = new Dictionary<DateTime, ObservableCollection<TimeViewModel>>();
        }

        public Dictionary<DateTime, ObservableCollection<TimeViewModel>> SelectedDateTimes
        {
            get => _selectedDateTimes;
            set => RaiseAndUpdate(ref _selectedDateTimes, value);
        }

        public Dictionary<DateTime, ObservableCollection<TimeViewModel>> AllDateTimes
        {
            get => _allDateTimes;
            set => RaiseAndUpdate(ref _allDateTimes, value);
        }

        public DateTime StartDate
        {
            get => _startDate;
            set => RaiseAndUpdate(ref _startDate, value);
        }

        public DateTime DefaultDate
        {
            get => _defaultDate;
            set
            {
                // Only dates strictly after StartDate are accepted, and any other value is
                // silently ignored. With StartDate at tomorrow, setting DefaultDate to tomorrow or
                // earlier leaves it unchanged.
                if(value > StartDate)
                    RaiseAndUpdate(ref _defaultDate, value);
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set => RaiseAndUpdate(ref _endDate, value);
        }

        /// <summary>
        /// Empty hooks that subclasses override to load the slots for a date and to react when the
        /// time selection changes.
        /// </summary>
        protected virtual void LoadTimesByDate()
        { }

        public virtual void OnTimeChanged()
        {
        }
    }
}
