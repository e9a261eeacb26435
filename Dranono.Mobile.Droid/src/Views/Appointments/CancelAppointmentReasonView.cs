/*
 * Shows the cancellation reasons as radio buttons built at run time and records the tapped reason
 * on the view model. OnCreateView finds the radio group, subscribes to view model changes and
 * builds the buttons once. Each later change of CancellationReasons rebuilds them. Every button
 * carries a ReasonClickListener holding the view model and that reason's enum value, so a tap sets
 * SelectedReason directly rather than going through the radio group's checked id.
 */
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Views.Common;
using Dranono.Mobile.Services.Common.Enums;
using Android.Views;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.appointments.CancelAppointmentReasonView")]
    public class CancelAppointmentReasonView : BaseFragment<CancelAppointmentReasonViewModel>
    {
        RadioGroup rg_CancellationReasons;

        protected override int FragmentId => Resource.Layout.cancelappointmentreason_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            rg_CancellationReasons = view.FindViewById<RadioGroup>(Resource.Id.rg_CancellationReasons);
            
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            RefreshReasons();

            return view;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.CancellationReasons))
            {
                RefreshReasons();
            }
        }

        void RefreshReasons()
        {
            // Clearing first stops a rebuild from adding a second copy of each button. A null
            // reason list leaves the group empty.
            rg_CancellationReasons.RemoveAllViews();

            if (ViewModel.CancellationReasons == null)
            {
                return;
            }

            foreach (var reason in ViewModel.CancellationReasons)
            {
                var radioButton = new RadioButton(Context);

                radioButton.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                // Each entry's Key is the label shown and its Value is the reason type stored on
                // tap. Buttons appear in the collection's enumeration order.
                radioButton.Text = reason.Key;
                rg_CancellationReasons.AddView(radioButton);

                radioButton.SetOnClickListener(new ReasonClickListener(ViewModel, reason.Value));
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be registered with Android as a native click
        /// listener.
        /// </summary>
        sealed class ReasonClickListener : Java.Lang.Object, View.IOnClickListener
        {
            readonly CancelAppointmentReasonViewModel _viewModel;
            readonly AppointmentCancellationReasonType _reason;

            public ReasonClickListener(CancelAppointmentReasonViewModel viewModel, AppointmentCancellationReasonType reason)
            {
                _viewModel = viewModel;
                _reason = reason;
            }

            public void OnClick(View v)
            {
                _viewModel.SelectedReason = _reason;
            }
        }
    }
}
