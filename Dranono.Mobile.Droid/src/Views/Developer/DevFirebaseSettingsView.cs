/*
 * Developer fragment for Firebase settings, placed in the main activity's fragment container and
 * added to the back stack. The positional presentation arguments are the host view model, the
 * container id and the back stack flag. The title is set from the view model before the base class
 * inflates the layout given by FragmentId.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Developer.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Developer
{
    [MvxFragmentPresentation(
            typeof(MainViewModel),
            Resource.Id.frameFragmentContainer,
            true)]
    [global::Android.Runtime.Register("dranono.droid.views.developer.DevFirebaseSettingsView")]
    public class DevFirebaseSettingsView : BaseFragment<DevFirebaseSettingsViewModel>
    {
        protected override int FragmentId => Resource.Layout.View_Developer_DevFirebaseSettings;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view model must already be attached here, because PageTitle is read before the
            // base inflation.
            SetViewTitle(ViewModel.PageTitle);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
