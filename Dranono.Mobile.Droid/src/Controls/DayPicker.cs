/*
 * Lets the user pick a day from an MvvmCross list of CalendarDateViewModel items, with a month
 * header and buttons that page through the list. Initialization inflates the layout, attaches a
 * DayPickerLayoutManager and subscribes to scroll and button clicks. The buttons move the first
 * visible position by seven items, clamped to the list bounds. Each scroll recomputes the header
 * from the first and last visible dates and enables or disables the buttons. ItemsSource and
 * ItemClick pass straight through to the list, and Dispose unsubscribes the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Helpers;

namespace Dranono.Mobile.Droid.Controls
{
    public class DayPicker : LinearLayout
    {
        private MvxRecyclerView _daysList;
        private DayPickerLayoutManager _daysLayoutManager;
        private TextView _monthLabel;
        private AppCompatImageButton _earlierDateButton;
        private AppCompatImageButton _laterDateButton;

        public DayPicker(Context context)
            : base(context)
        {
            Initialize();
        }

        public DayPicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public DayPicker(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            Orientation = Orientation.Vertical;

            // Inflating into this control attaches the header, buttons and list as its children,
            // so the lookups below find them here.
            var layout = View.Inflate(Context, Resource.Layout.view_day_picker, this);
            _monthLabel = layout.FindViewById<TextView>(Resource.Id.dayPickerMonthHeaderLabel);
            _earlierDateButton = layout.FindViewById<AppCompatImageButton>(Resource.Id.dayPickerScrollToPreviousImageButton);
            _laterDateButton = layout.FindViewById<AppCompatImageButton>(Resource.Id.dayPickerScrollToNextImageButton);
            _daysList = layout.FindViewById<MvxRecyclerView>(Resource.Id.dayPickerList);

            // ScrollDates and DaysList_ScrollChange read positions from this manager, so it must
            // be the list's layout manager.
            _daysLayoutManager = new DayPickerLayoutManager(Context);
            _daysList.SetLayoutManager(_daysLayoutManager);
            _daysList.ScrollChange += DaysList_ScrollChange;
            _earlierDateButton.Click += EarlierDateButton_Click;
            _laterDateButton.Click += LaterDateButton_Click;
        }

        private void EarlierDateButton_Click(object sender, EventArgs e)
        {
            ScrollDates(-7);
        }

        private void LaterDateButton_Click(object sender, EventArgs e)
        {
            ScrollDates(7);
        }

        private void ScrollDates(int scrollDistanceInItems)
        {
            // Example: with the first visible item at 10 and 20 items, +7 gives 17, which is above
            // 20 - 7 = 13, so the list stops at 13 with the last seven items shown. With the first
            // visible item at 3, -7 gives -4, which is raised to 0. The upper clamp runs last, so
            // it decides when both apply.
            var targetScrollPosition = _daysLayoutManager.FindFirstVisibleItemPosition() + scrollDistanceInItems;
            if (targetScrollPosition < 0)
            {
                targetScrollPosition = 0;
            }
            if (targetScrollPosition > _daysLayoutManager.ItemCount - 7)
            {
                targetScrollPosition = _daysLayoutManager.ItemCount - 7;
            }
            // An offset of 0 aligns the target item with the start edge of the list.
            _daysLayoutManager.ScrollToPositionWithOffset(targetScrollPosition, 0);
        }

        private void DaysList_ScrollChange(object sender, ScrollChangeEventArgs e)
        {
            var firstVisibleItemPosition = _daysLayoutManager.FindFirstVisibleItemPosition();
            var lastVisibleItemPosition = _daysLayoutManager.FindLastVisibleItemPosition();

            // Visible positions index into a fresh copy of ItemsSource, so they assume the list
            // shows the items in the same order.
            var datesList = ItemsSource.ToList();
            var minVisibleDate = datesList[firstVisibleItemPosition].CalendarDate.Date;
            var maxVisibleDate = datesList[lastVisibleItemPosition].CalendarDate.Date;

            // A single month shows as "MMMM yyyy"; a range across two months shows both month
            // names and only the later date's year.
            if (minVisibleDate.Month == maxVisibleDate.Month)
            {
                _monthLabel.Text = $"{minVisibleDate:MMMM yyyy}";
            }
            else
            {
                _monthLabel.Text = $"{minVisibleDate:MMMM} / {maxVisibleDate:MMMM yyyy}";
            }
            // The earlier button is enabled unless the first item is visible, and the later button
            // unless the last item is visible.
            _earlierDateButton.Enabled = firstVisibleItemPosition > 0;
            _laterDateButton.Enabled = lastVisibleItemPosition < datesList.Count - 1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each handler is removed, so the list and buttons no longer call into this
                // control after disposal.
                if (_daysList != null)
                {
                    _daysList.ScrollChange -= DaysList_ScrollChange;
                }
                if (_earlierDateButton != null)
                {
                    _earlierDateButton.Click -= EarlierDateButton_Click;
                }
                if (_laterDateButton != null)
                {
                    _laterDateButton.Click -= LaterDateButton_Click;
                }
            }
        }

        public IEnumerable<CalendarDateViewModel> ItemsSource
        {
            // The getter casts whatever the list holds, so it expects a sequence of
            // CalendarDateViewModel.
            get { return (IEnumerable<CalendarDateViewModel>)_daysList.ItemsSource; }
            set { _daysList.ItemsSource = value; }
        }

        public ICommand ItemClick
        {
            get { return _daysList.ItemClick; }
            set { _daysList.ItemClick = value; }
        }
    }
}
