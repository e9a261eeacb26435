/*
 * A LinearLayout that inflates a progress bar layout and, from a page number and page count, fills
 * the bar percentage and the "n" and " of m" labels.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Dranono.Mobile.Droid.Controls
{
    public class PurpleProgressBarView : LinearLayout
    {
        private TextView _currentPageTextView;
        private TextView _currentTotalPagesTextView;
        private ProgressBar _progressBar;

        public PurpleProgressBarView(Context context) : base(context)
        {
            Initialize(context);
        }

        public PurpleProgressBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public PurpleProgressBarView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.purple_progress_bar_view, this);

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progress_horizontal);
            _currentPageTextView = view.FindViewById<TextView>(Resource.Id.progress_bar_current_page);
            _currentTotalPagesTextView = view.FindViewById<TextView>(Resource.Id.progress_bar_total_pages);
        }

        public void SetProgressBarState(int currentPage, int TotalPages)
        {
            // Decimal division avoids integer division, and the ceiling rounds up: page 1 of 3
            // gives 33.33, shown as 34. A page count of 0 makes the decimal division throw.
            _progressBar.Progress = (int)Math.Ceiling((currentPage / (decimal)TotalPages) * 100);
            _currentPageTextView.Text = string.Format("{0}", currentPage);
            _currentTotalPagesTextView.Text = string.Format(" of {0}", TotalPages);
        }
    }
}
