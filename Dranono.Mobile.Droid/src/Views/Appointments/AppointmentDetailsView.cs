/*
 * Shows the appointment details screen in the main activity's host fragment and turns one message
 * text view into a call link. OnCreateView sets the title from the view model, lets the base class
 * inflate the layout, then finds the message view and passes it to the setup method below. That
 * method renders an HTML string resource and ties both a tap anywhere on the text and an inline
 * clickable phone number to the same view model command.
 */
using Android.Runtime;
using Android.Text;
using Android.Widget;
using AndroidX.Core.Text;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Appointments.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Appointments
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.appointments.AppointmentDetailsView")]
    public class AppointmentDetailsView : BaseFragment<AppointmentDetailsViewModel>
    {
        /// <summary>
        /// Null when the inflated layout has no view with this id, in which case the setup method
        /// returns without doing anything.
        /// </summary>
        TextView _salesforceMessage;

        protected override int FragmentId => Resource.Layout.appointmentdetails_view;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _salesforceMessage = view.FindViewById<TextView>(Resource.Id.tv_appointmentDetails_salesforce);

            SetupSalesforceManagementMessage();

            return view;
        }

        void SetupSalesforceManagementMessage()
        {
            if (_salesforceMessage == null)
            {
                return;
            }

            // Legacy HTML mode turns the markup in the string resource into styled spans.
            ISpanned styledText = HtmlCompat.FromHtml(Resources.GetString(Resource.String.appointment_information_message_salesforce), HtmlCompat.FromHtmlModeLegacy);
            _salesforceMessage.SetText(styledText, TextView.BufferType.Spannable);
            _salesforceMessage.Click += (sender, e) => { ViewModel.SalesforceManagementCall.Execute(); };

            // The Spannable buffer type lets this check find a mutable SpannableString, so the
            // number can be marked clickable in place. LinkMovementMethod is needed for the
            // clickable span to receive taps.
            if (_salesforceMessage.TextFormatted is SpannableString spannableString)
            {
                spannableString.MakeClickableText("0800 000 0001", ViewModel.SalesforceManagementCall, GetColorFromResource(Resource.Color.purple));
                _salesforceMessage.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            }
        }
    }
}
