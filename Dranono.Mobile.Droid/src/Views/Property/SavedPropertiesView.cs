/*
 * Lists the user's saved properties in an MvvmCross RecyclerView. When the user scrolls so the
 * last item is fully in view, it asks the view model to load more.
 */
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Property
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.property.SavedPropertiesView")]
    public class SavedPropertiesView : BaseFragment<SavedPropertiesViewModel>
    {
        private MvxRecyclerView _recyclerView;

        protected override int FragmentId => Resource.Layout.view_savedProperties;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)

        {
            // The action bar title is replaced only when the bar exists and already has a title.
            if (((AppCompatActivity)ParentActivity).SupportActionBar != null && ((AppCompatActivity)ParentActivity).SupportActionBar.Title != null)
            {
                ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PageTitle;
            }

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            _recyclerView.ScrollChange += RecyclerView_ScrollChange;
            return view;
        }

        private void RecyclerView_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            if (_recyclerView.GetLayoutManager() is LinearLayoutManager layoutManager)
            {
                // Example: with 20 items, the load command runs once position 19 is fully visible.
                // It can run again on further scroll events while the end stays in view.
                if (layoutManager.FindLastCompletelyVisibleItemPosition() == ViewModel.Items.Count - 1)
                {
                    ViewModel.LoadDataCommand.Execute();
                }
            }
        }
    }
}
