/*
 * Shows the user's property list inside the main activity's content host. It sets the action-bar
 * title from the view model's page title and then lets the base fragment inflate the layout.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Property
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.property.PropertyListView")]
    public class PropertyListView : BaseFragment<PropertyListViewModel>
    {
        protected override int FragmentId => Resource.Layout.property_list_view;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The title is replaced only when an action bar exists and already has a non-null
            // title. Otherwise the bar is left as it is.
            if (((AppCompatActivity)ParentActivity).SupportActionBar != null
                && ((AppCompatActivity)ParentActivity).SupportActionBar.Title != null)
            {
                ((AppCompatActivity)ParentActivity).SupportActionBar.Title = ViewModel.PageTitle;
            }

            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
