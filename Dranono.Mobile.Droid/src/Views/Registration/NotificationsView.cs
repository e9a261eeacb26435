/*
 * Shows the notifications screen in the main activity's fragment host, pushed onto the back stack,
 * and sets its title from the view model's PageTitle after the base fragment has built the view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.infrastructure.NotificationsView")]
    public class NotificationsView : BaseFragment<NotificationsViewModel>
    {
        /// <summary>
        /// Layout id handed to BaseFragment through this override.
        /// </summary>
        protected override int FragmentId => Resource.Layout.notifications_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            return view;
        }
    }
}
