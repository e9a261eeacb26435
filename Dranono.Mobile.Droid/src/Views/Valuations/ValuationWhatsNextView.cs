/*
 * Shows the valuation "what's next" screen in MainViewModel's content frame, added to the back
 * stack. It sets the title from the view model's PageTitle and otherwise uses the base fragment's
 * view as created.
 */
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Valuations.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Valuations
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    [Register("dranono.droid.views.valuations.ValuationWhatsNextView")]
    public class ValuationWhatsNextView : BaseFragment<ValuationWhatsNextViewModel>
    {
        protected override int FragmentId => Resource.Layout.valuation_whats_next_fragment;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
            Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);
            // No setup after the view is created, so the base result is returned directly.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
