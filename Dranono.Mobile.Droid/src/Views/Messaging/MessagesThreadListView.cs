/*
 * Shows the list of message threads in the main activity's content host. After the base fragment
 * inflates the layout, the view model's page title is passed to SetViewTitle.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Messaging
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.MessagesThreadListView")]
    public class MessagesThreadListView : BaseFragment<MessagesThreadListViewModel>
    {
        protected override int FragmentId => Resource.Layout.messages_thread_list;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The title is set after inflation, unlike the views that set it before calling the
            // base method.
            SetViewTitle(ViewModel.PageTitle);
            return view;
        }
    }
}
