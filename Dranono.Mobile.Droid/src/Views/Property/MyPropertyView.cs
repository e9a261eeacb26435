/*
 * Shows the user's property screen as a fragment in MainViewModel's content frame, added to the
 * back stack. The title comes from the view model's PageTitle and is set before the base
 * OnCreateView runs, and FragmentId names the view_my_property layout.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Property
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("dranono.droid.views.property.MyPropertyView")]
    public class MyPropertyView : BaseFragment<MyPropertyViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_my_property;

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
