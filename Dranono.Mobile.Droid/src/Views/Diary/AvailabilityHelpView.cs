/*
 * Dialog fragment that shows the add-availability help layout bound to its view model. Its theme
 * and window animations both use the DialogFragment style.
 */
using Android.OS;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using Android.Runtime;
using Dranono.Mobile.Core.Diary.ViewModels;

namespace Dranono.Mobile.Droid.Views.Diary
{
    [MvxDialogFragmentPresentation]
    [Register("dranono.droid.views.AvailabilityHelpView")]
    public class AvailabilityHelpView : MvxDialogFragment<AvailabilityHelpViewModel>
    {
        public override int Theme => Dranono.Mobile.Droid.Resource.Style.DialogFragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is not used. The returned view comes from BindingInflate with a null
            // root, which binds it to this fragment's view model.
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.View_AddAvailability_HelpDialog, null);

            ShowsDialog = true;
            // Dialog is dereferenced here; DialogFragment creates the dialog before OnCreateView
            // when it is shown as a dialog.
            Dialog.Window.SetWindowAnimations(Resource.Style.DialogFragment);
            return view;
        }       
    }
}
