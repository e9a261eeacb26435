/*
 * Builds the booking screens' fixed half-hour time slots and calendar grids made of whole weeks,
 * and works out week boundaries from any date. GetWeekDates and GetStartDateOfXWeeks both find the
 * week's Monday through GetStartDateOfTheWeek. GetStartEndDatesOfTheWeek does the same walk back
 * to Monday on its own. The only shared state is the days-per-week constant, and GetWeekDates
 * reads DateTime.Today on each call. IsBookingAvailable is an extension that reads a slot's tier
 * and IsAvailable flag, so it works on the slots GetTimes produces.
 */
using System;
using System.Collections.ObjectModel;
using Dranono.Mobile.Core.Common.Controls.DateTimeControls.ViewModels;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Core.Common.Helpers
{
    /// <summary>
    /// Builds the appointment time slots and week calendars, with weeks starting on Monday.
    /// </summary>
    public static class DateTimeUtils
    {
        /// <summary>
        /// Turns week counts into day counts in GetWeekDates and GetStartDateOfXWeeks.
        /// </summary>
        private static readonly int NumberOfDaysInWeek = 7;

        /// <summary>
        /// Returns a new collection on each call, so callers may mutate slots freely; 27 half-hour
        /// slots from 09:00 to 22:00, each tagged Premium or Standard.
        /// </summary>
        public static ObservableCollection<TimeViewModel> GetTimes()
        {
            // Every slot starts available, unselected and marked as a default slot. The Premium or
            // Standard tier set here is what IsBookingAvailable later checks, so changing a tier
            // changes whether that time can be booked.
            return new ObservableCollection<TimeViewModel>
            {
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "09:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "09:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "10:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "10:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "11:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "11:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "12:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "12:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "13:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "13:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "14:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "14:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "15:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "15:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "16:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "16:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "17:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "17:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "18:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "18:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "19:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "19:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "20:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Standard, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "20:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "21:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "21:30", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false },
                new TimeViewModel{ IsDefaultTimeSlot = true, FromTime = "22:00", IsAvailable = true, IsSelected = false, AvailabilityType = TimeAvailabilityType.Premium, ShowAvailabilityText = false }
            };
        }

        /// <summary>
        /// Starts from the Monday on or before currentDateTime and yields numberOfWeeks * 7 days,
        /// e.g. 2 weeks gives 14 days.
        /// </summary>
        public static ObservableCollection<DateViewModel> GetWeekDates(DateTime currentDateTime, int numberOfWeeks = 2)
        {
            // A fresh collection each call, so UI bindings on one result are unaffected by later
            // calls.
            var dates = new ObservableCollection<DateViewModel>();

            // With the default of 2 this is 14. Zero or a negative week count makes the loop below
            // run no times, giving an empty collection.
            var numberOfDaysRequired = numberOfWeeks * NumberOfDaysInWeek;

            // This Monday at midnight is the cursor for the loop, so the grid always begins on a
            // Monday even when currentDateTime is midweek.
            var firstDateOfTheWeek = GetStartDateOfTheWeek(currentDateTime);

            // Past dates fall back to tomorrow; today or later is bookable from that date on.
            var bookForDateTime = currentDateTime.Date >= DateTime.Today.Date 
                                ? currentDateTime
                                : DateTime.Today.AddDays(1);
            
            // Counting from 1 to the total inclusive gives exactly numberOfDaysRequired entries.
            // Example: Wednesday the 10th is passed and is also today, so the cursor starts on
            // Monday the 8th and bookFor is the 10th. The 8th and 9th come out unavailable, the
            // 10th is highlighted and marked as the current day, and the 11th to the 21st are
            // available. If currentDateTime falls in a past week, bookFor is tomorrow, which may
            // lie outside the grid; then no day is highlighted.
            for (var i = 1; i <= numberOfDaysRequired; i++)
            {
                // Days before the booking date are shown but marked unavailable; only the booking
                // date itself is highlighted.
                dates.Add(new DateViewModel{FullDate = firstDateOfTheWeek, IsCurrentDay = firstDateOfTheWeek.Date == DateTime.Today, IsAvailable = firstDateOfTheWeek.Date >= bookForDateTime.Date, IsHighlighted = firstDateOfTheWeek.Date == bookForDateTime.Date });
                // DateTime is an immutable value, so AddDays returns a new date. Without the
                // assignment, every entry would hold the Monday.
                firstDateOfTheWeek = firstDateOfTheWeek.AddDays(1);
            }

            // Entries run in ascending date order, Monday first.
            return dates;
        }

        /// <summary>
        /// Walks back day by day to Monday, at most 6 steps; the time of day is dropped.
        /// </summary>
        public static DateTime GetStartDateOfTheWeek(DateTime currentDateTime)
        {
            // Taking .Date drops the time of day, so the walk and the result both sit at midnight.
            var startDateTime = currentDateTime.Date;

            // DayOfWeek cycles, so the loop ends within six steps. Example: Sunday the 14th steps
            // back to Monday the 8th, so Sunday counts as the last day of the preceding Monday's
            // week.
            while (startDateTime.DayOfWeek != DayOfWeek.Monday)
            {
                // Steps back one calendar day at a time.
                startDateTime = startDateTime.AddDays(-1);
            }

            // Returns Monday at midnight, or the input's own date when it already falls on a
            // Monday.
            return startDateTime;
        }

        /// <summary>
        /// Offsets the week's Monday by whole weeks, forward or back, e.g. Wednesday 10th with
        /// defaults gives the Monday 8th plus 14 days, the 22nd.
        /// </summary>
        public static DateTime GetStartDateOfXWeeks(DateTime currentDateTime, bool nextWeek = true, int numberOfWeeks = 2)
        {
            // Finds the anchor Monday first, so the result is always a Monday at midnight whatever
            // time of day was passed in.
            var startDateTime = GetStartDateOfTheWeek(currentDateTime);

            // A week count of 0 makes the offset 0, returning the current Monday itself.
            var numberOfDaysInRequiredWeeks = numberOfWeeks * NumberOfDaysInWeek;

            // When nextWeek is false the offset is negated. Example: Wednesday the 10th with the
            // backward direction and 2 weeks gives Monday the 8th minus 14 days.
            var requiredDateRange = nextWeek ? numberOfDaysInRequiredWeeks : -numberOfDaysInRequiredWeeks;
            
            // The result lands on a Monday, since the offset is a whole multiple of 7.
            return startDateTime.AddDays(requiredDateRange);
        }

        /// <summary>
        /// Returns Monday through Sunday of the week holding currentDateTime, both as midnight
        /// dates.
        /// </summary>
        public static Tuple<DateTime, DateTime> GetStartEndDatesOfTheWeek(DateTime currentDateTime)
        {
            // Midnight of the given day is where the walk back to Monday begins, the same walk as
            // GetStartDateOfTheWeek.
            var startDateTime = currentDateTime.Date;

            // Ends within six steps; a Sunday input maps to the Monday six days earlier.
            while (startDateTime.DayOfWeek != DayOfWeek.Monday)
            {
                // Steps back a single day each pass.
                startDateTime = startDateTime.AddDays(-1);
            }

            // The end value is Sunday at 00:00, the start of that day rather than its last moment.
            // Example: Monday the 8th gives Sunday the 14th.
            var endDateTime = startDateTime.AddDays(6);

            // Item1 is Monday and Item2 is Sunday.
            return new Tuple<DateTime, DateTime>(startDateTime, endDateTime);
        }

        /// <summary>
        /// A null slot cannot be booked. Premium slots are bookable only when IsAvailable; a
        /// Standard slot returns true whatever IsAvailable holds, as does any other type.
        /// </summary>
        public static bool IsBookingAvailable(this TimeViewModel timeModel)
        {
            // The null check comes first so the property reads below never touch a null slot.
            if (timeModel == null)
            {
                // Null input reports the slot as not bookable.
                return false;
            }

            // The checks run in order and the first match decides. For a Standard slot, both
            // IsAvailable values end in true, through this branch or the final return.
            if (timeModel.AvailabilityType == TimeAvailabilityType.Standard && !timeModel.IsAvailable)
            {
                // Standard slot marked unavailable.
                return true;
            }

            // A Premium slot needs IsAvailable set to be bookable.
            if (timeModel.AvailabilityType == TimeAvailabilityType.Premium && timeModel.IsAvailable)
            {
                // Premium and available.
                return true;
            }

            // Only this combination, Premium and not available, yields false for a non-null slot.
            if (timeModel.AvailabilityType == TimeAvailabilityType.Premium && !timeModel.IsAvailable)
            {
                // Premium and unavailable.
                return false;
            }

            // Reached by a Standard slot that is available and by any tier other than Standard or
            // Premium.
            return true;
        }
    }
}
