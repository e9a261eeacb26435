/*
 * Shows the property selection screen in the main fragment host, added to the back stack, and sets
 * the view title from PageTitle only after the base call has produced the view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.common.PropertySelectionListView")]
    public class PropertySelectionListView : BaseFragment<PropertySelectionListViewModel>
    {
        /// <summary>
        /// Layout id supplied to BaseFragment through this override.
        /// </summary>
        protected override int FragmentId => Resource.Layout.property_selection_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            return view;
        }
    }
}
