/*
 * Edits one availability entry in the diary: a single date, a from/to date range and from/to
 * times, each chosen through a native Android date or time dialog and written back to the view
 * model. Each click handler records which field it opened a dialog for in a shared id field, and
 * the matching callback (OnDateSet or OnTimeSet) reads that id to decide which view-model property
 * receives the result. Dialog bounds come from the view model's MinDate, MinEndDate and MaxDate.
 * Chosen times are snapped to half-hour steps before being stored. A change to IsRepeatedDay makes
 * the day-toggle chips redraw.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Diary.ViewModels;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;
using System;
using System.ComponentModel;

namespace Dranono.Mobile.Droid.Views.Diary
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.diary.AvailabilityDetailView")]
    public class AvailabilityDetailView : BaseFragment<AvailabilityDetailViewModel>, DatePickerDialog.IOnDateSetListener, TimePickerDialog.IOnTimeSetListener
    {
        /// <summary>
        /// Holds DateId, DateFromId or DateToId. It is set by a click handler just before its
        /// dialog opens and read in OnDateSet, so only one date dialog can be tracked at a time.
        /// </summary>
        int datePickerId;
        const int DateId = 1;
        const int DateFromId = 2;
        const int DateToId = 3;
        /// <summary>
        /// Holds TimePickerFromId or TimePickerToId. It is set by TimeFrom_Click or TimeTo_Click
        /// and read in OnTimeSet.
        /// </summary>
        int timePickerId;
        const int TimePickerFromId = 1;
        const int TimePickerToId = 2;
        private Controls.ToggleItemGroup toogleItemsAvailabilityDays;
        protected override int FragmentId => Resource.Layout.availability_detail_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The title is replaced only when the action bar exists and already shows a title.
            if (((AppCompatActivity)ParentActivity).SupportActionBar != null
              && ((AppCompatActivity)ParentActivity).SupportActionBar.Title != null)
            {
                ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PageTitle;
            }

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            view.FindViewById(Resource.Id.availabilityDateTextView).Click += DatePicker_Click;
            view.FindViewById(Resource.Id.dateFromTextView).Click += DateFromPicker_Click;
            view.FindViewById(Resource.Id.dateToTextView).Click += DateToPicker_Click;
            view.FindViewById(Resource.Id.timeFromTextView).Click += TimeFrom_Click;
            view.FindViewById(Resource.Id.timeToTextView).Click += TimeTo_Click;
            toogleItemsAvailabilityDays = view.FindViewById<Controls.ToggleItemGroup>(Resource.Id.availability_days_tabs);
            // The view model is listened to for the whole life of the view so that IsRepeatedDay
            // changes reach the day chips.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            
            return view;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ViewModel.IsRepeatedDay)))
            {
                // Any other property change is ignored here.
                toogleItemsAvailabilityDays.RefreshChips();
            }
        }

        void DatePicker_Click(object sender, EventArgs e)
        {
            this.datePickerId = DateId;
            this.DatePickerDialog(ViewModel.Date, ViewModel.MinDate);


        }

        void DateFromPicker_Click(object sender, EventArgs e)
        {
            this.datePickerId = DateFromId;
            this.DatePickerDialog(ViewModel.DateFrom, ViewModel.MinDate);
        }

        void DateToPicker_Click(object sender, EventArgs e)
        {
            this.datePickerId = DateToId;
            this.DatePickerDialog(ViewModel.DateTo, ViewModel.MinEndDate);
        }

        private void DatePickerDialog(DateTime date, DateTime minDate)
        {
            // Android date dialogs count months from zero, so a DateTime month of 3 (March) is
            // passed as 2.
            DatePickerDialog datePicker = new DatePickerDialog(this.Context, this, date.Year, date.Month - 1, date.Day);

            // Converts the bounds to milliseconds measured from 1 January 1970, the Unix epoch.
            datePicker.DatePicker.MinDate = (long)(minDate - new DateTime(1970, 1, 1)).TotalMilliseconds;
            // The upper bound is the same for all three date fields. The lower bound depends on
            // the caller: DateTo uses MinEndDate and the others use MinDate.
            datePicker.DatePicker.MaxDate = (long)(ViewModel.MaxDate - new DateTime(1970, 1, 1)).TotalMilliseconds;

            datePicker.Show();
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // The month is shifted back from Android's zero-based value, so 0 becomes January (1).
            DateTime newDate = new DateTime(year, month + 1, dayOfMonth);

            switch (this.datePickerId)
            {
                case DateId:
                    ViewModel.Date = newDate;
                    break;
                case DateFromId:
                    ViewModel.DateFrom = newDate;
                    break;
                case DateToId:
                    ViewModel.DateTo = newDate;
                    break;
                // This branch is reached when datePickerId still has its initial value of 0, and
                // the result then goes to Date.
                default:
                    ViewModel.Date = newDate;
                    break;
            }
        }

        void TimeFrom_Click(object sender, EventArgs e)
        {
            this.timePickerId = TimePickerFromId;
            var timePickerDialog = new TimePickerDialog(this.Context, this, ViewModel.TimeFrom.Hour, ViewModel.TimeFrom.Minute, true);

            timePickerDialog.Show();
        }

        void TimeTo_Click(object sender, EventArgs e)
        {
            this.timePickerId = TimePickerToId;
            var timePickerDialog = new TimePickerDialog(this.Context, this, ViewModel.TimeTo.Hour, ViewModel.TimeTo.Minute, true);
            
            timePickerDialog.Show();
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            // Hour and minute are added to DateTime.MinValue, so only the time of day is used from
            // this value.
            var selectedTime = new DateTime();
            selectedTime = selectedTime.AddHours(hourOfDay);
            selectedTime = selectedTime.AddMinutes(minute);

            // time is in half hour intervals so this is to account for "off time" that the android time picker print out when resuming app
            if(selectedTime.Minute > 30)
            {
                // Minutes above 30 round up to the next hour. For example 14:45 becomes 15:45 and
                // then 15:00. At 23:45 the result is 00:00, and only its hour and minute are kept.
                selectedTime = selectedTime.AddHours(1);
                selectedTime = selectedTime.AddMinutes(-selectedTime.Minute);
            }
            else if(selectedTime.Minute > 0)
            {
                // Minutes from 1 to 30 are set to :30, so 14:10 becomes 14:30. A value already on
                // the hour is left unchanged.
                selectedTime = selectedTime.AddMinutes(-selectedTime.Minute);
                selectedTime = selectedTime.AddMinutes(30);
            }

            // The date part of the current TimeFrom or TimeTo is kept, and only its hour and
            // minute are replaced. If neither id was set, the chosen time is not stored.
            if (this.timePickerId == TimePickerFromId)
                ViewModel.TimeFrom = new DateTime(ViewModel.TimeFrom.Year, ViewModel.TimeFrom.Month, ViewModel.TimeFrom.Day, selectedTime.Hour, selectedTime.Minute, selectedTime.Second);
            else if (this.timePickerId == TimePickerToId)
                ViewModel.TimeTo = new DateTime(ViewModel.TimeTo.Year, ViewModel.TimeTo.Month, ViewModel.TimeTo.Day, selectedTime.Hour, selectedTime.Minute, selectedTime.Second);
        }
    }
}
