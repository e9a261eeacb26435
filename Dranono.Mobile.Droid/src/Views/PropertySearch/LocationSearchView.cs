/*
 * Presents a rounded dialog where the user types a location, and the view model's search runs
 * after a short pause in typing. On each keystroke OnTextChanged first cancels the pending timer,
 * then AfterTextChanged schedules a new one if the text has two or more characters. As a result,
 * only the last text left unchanged for 500 ms is searched. The timer task runs on a background
 * thread and hands the search back to the main thread. A click on any view wired to this listener
 * closes the dialog.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Android.Text;
using Java.Lang;
using Java.Util;
using Xamarin.Essentials;

namespace Dranono.Mobile.Droid.Views.PropertySearch
{
    [MvxDialogFragmentPresentation]
    [Register("dranono.droid.views.propertysearch.LocationSearchView")]
    public class LocationSearchView : MvxDialogFragment<LocationSearchViewModel>, ITextWatcher, View.IOnClickListener
    {
        #region Fields

        /// <summary>
        /// Holds the most recently scheduled timer so the next keystroke can cancel it before its
        /// search fires.
        /// </summary>
        private Timer _timer;

        #endregion

        public override int Theme
        {
            get { return Resource.Style.ReverseRoundedDialog; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            ShowsDialog = true;
            Dialog.Window.SetTitle("Location filter");

            // The dialog's theme style is also used as the window animation style.
            Dialog.Window.SetWindowAnimations(Resource.Style.ReverseRoundedDialog);

            //load the view using the view binding
            var view = this.BindingInflate(Resource.Layout.location_search, null);

            var textbox = view.FindViewById<EditText>(Resource.Id.search_text_box);
            textbox.AddTextChangedListener(this);

            // The search box gets focus when the dialog opens, so typing can start straight away.
            textbox.RequestFocus();

            //Remove the animations of the list items on change. (When something is updated, so that we can see all updates on the list)
            var animator = view.FindViewById<MvxRecyclerView>(Resource.Id.search_list_view).GetItemAnimator() as DefaultItemAnimator;
            // The list's item animator may not be a DefaultItemAnimator, in which case the cast
            // gives null and the change animations are left as they are.
            if (animator != null)
                animator.SupportsChangeAnimations = false;

            return view;
        }

        public void OnClick(View v)
        {
            ViewModel.CloseCommand.Execute();
        }

        #region ABSTRACT TEXTCHANGED LISTENER

        public void AfterTextChanged(IEditable s)
        {
            // Example: typing "L" schedules nothing, while typing "Lo" schedules a search for "Lo"
            // 500 ms later. If "Lon" is typed within that time, the "Lo" search is cancelled and
            // "Lon" is scheduled instead.
            if (s.Length() >= 2)
            {
                {
                    _timer = new Timer();
                    _timer.Schedule(new CustomTimerTask(this, s.ToString()), 500);
                }
            }
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }
        

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            _timer?.Cancel();
        }

        public class CustomTimerTask : TimerTask
        {
            private readonly LocationSearchView _searchView;
            private readonly string _searchKey;

            public CustomTimerTask(LocationSearchView reference, string searchKey)
            {
                _searchView = reference;
                _searchKey = searchKey;
            }

            public override void Run()
            {
                // The timer calls Run on its own thread, so the command is posted to the main
                // thread before it touches the view model.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _searchView.ViewModel.SearchCommand.Execute(_searchKey);
                });
            }
        }

        #endregion
    }
}
