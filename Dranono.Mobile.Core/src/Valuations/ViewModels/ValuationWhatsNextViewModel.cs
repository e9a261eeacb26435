/*
 * Fills the next-steps screen with fixed wording for either a letting or a sale, then offers three
 * actions that all read the same ValuationReport. Initialize picks the branch once, from ForLet on
 * the report, and writes every title and bullet property, so the view binds only to ready-made
 * strings. The call, message and instruct commands each log analytics events and then open the
 * phone dialer, the chat screen or the in-app web view. The commands read ValuationReport at the
 * moment they run. With no report, messaging does nothing, calling ends in its catch, and
 * instructing still opens the login page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Dranono.Mobile.Core.Common.Helpers;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Valuations.Models.Domain;

namespace Dranono.Mobile.Core.Valuations.ViewModels
{
    /// <summary>
    /// Shows three sections of fixed next-step text, chosen by whether the passed report is for
    /// letting. The report arrives through the navigation argument "ValuationReport".
    /// </summary>
    public class ValuationWhatsNextViewModel : NativeBaseViewModel
    {
        private ValuationReportModel _valuationReport;
        public ValuationReportModel ValuationReport
        {
            get => _valuationReport;
            set => RaiseAndUpdate(ref _valuationReport, value);
        }

        private string _section1Title;
        public string Section1Title
        {
            get => _section1Title;
            set => RaiseAndUpdate(ref _section1Title, value);
        }

        private string _section1Bullet1Text;
        public string Section1Bullet1Text
        {
            get => _section1Bullet1Text;
            set => RaiseAndUpdate(ref _section1Bullet1Text, value);
        }

        private string _section1Bullet2Text;
        public string Section1Bullet2Text
        {
            get => _section1Bullet2Text;
            set => RaiseAndUpdate(ref _section1Bullet2Text, value);
        }

        private string _section1Bullet3Text;
        public string Section1Bullet3Text
        {
            get => _section1Bullet3Text;
            set => RaiseAndUpdate(ref _section1Bullet3Text, value);
        }

        private string _section2Title;
        public string Section2Title
        {
            get => _section2Title;
            set => RaiseAndUpdate(ref _section2Title, value);
        }

        private string _section2Bullet1Text;
        public string Section2Bullet1Text
        {
            get => _section2Bullet1Text;
            set => RaiseAndUpdate(ref _section2Bullet1Text, value);
        }

        private string _section2Bullet2Text;
        public string Section2Bullet2Text
        {
            get => _section2Bullet2Text;
            set => RaiseAndUpdate(ref _section2Bullet2Text, value);
        }

        private string _section2Bullet3Text;
        public string Section2Bullet3Text
        {
            get => _section2Bullet3Text;
            set => RaiseAndUpdate(ref _section2Bullet3Text, value);
        }

        private string _section3Title;
        public string Section3Title
        {
            get => _section3Title;
            set => RaiseAndUpdate(ref _section3Title, value);
        }

        private string _section3Bullet1Text;
        public string Section3Bullet1Text
        {
            get => _section3Bullet1Text;
            set => RaiseAndUpdate(ref _section3Bullet1Text, value);
        }

        private string _section3Bullet2Text;
        public string Section3Bullet2Text
        {
            get => _section3Bullet2Text;
            set => RaiseAndUpdate(ref _section3Bullet2Text, value);
        }

        /// <summary>
        /// Each getter builds a new command around its handler, so every binding that reads one of
        /// these properties gets its own instance.
        /// </summary>
        public IMvxAsyncCommand InstructUsNowCommand =>
            new MvxAsyncCommand(NavigateToInstruct);

        public IMvxCommand CallLpeCommand =>
            new MvxCommand(CallLpe);

        public IMvxCommand MessageLpeCommand =>
            new MvxAsyncCommand(MessageLpe);

        /// <summary>
        /// No services are injected here. The tracker, device, navigation and URL services used
        /// below come from the base class. The page title is set here so it is ready before
        /// Initialize runs.
        /// </summary>
        public ValuationWhatsNextViewModel()
        {
            PageTitle = "Next steps";
        }

        public override async Task Initialize()
        {
            // A null report falls through to the sale text.
            if (ValuationReport != null && ValuationReport.ForLet)
            {
                // Both branches write all eleven text properties, so a second run never keeps text
                // from the first. Only Section2Title reads the same in both branches.
                Section1Title = "Instruct to let";
                Section2Title = "Getting on the market";
                Section3Title = "Show off your property";

                Section1Bullet1Text = "Instruct us and have your property on the market quickly";
                Section1Bullet2Text = "Choose your add-ons";
                Section1Bullet3Text = "Pay nothing until you have a tenant moved into your property";

                Section2Bullet1Text = "I’ll start preparing your property advert after you’ve instructed us";
                Section2Bullet2Text = "You review and approve your advert";
                Section2Bullet3Text = "I’ll get it published on Dranono, Rightmove and Zoopla once you’re happy";

                // Section 3 has two bullets in either branch, because this class has no third
                // bullet property for it.
                Section3Bullet1Text =
                    "I’ll help you arrange your viewings as soon as your advert is live - these can be virtual or in person";
                Section3Bullet2Text = "I’ll also help you negotiate and find your best offer";
            }
            else
            {
                Section1Title = "Instruct to sell";
                Section2Title = "Getting on the market";
                Section3Title = "Viewings and offers";

                Section1Bullet1Text = "Choose to sell for free or from one of our upgraded packages";
                Section1Bullet2Text = "Choose your add-ons";
                Section1Bullet3Text = "Pay your fixed fee upfront or pay in 3 with PayPal if you choose one of our upgraded packages";

                Section2Bullet1Text = "We’ll start preparing your property advert after you’ve instructed us";
                Section2Bullet2Text = "You’ll review and approve your advert. If anything needs to change, we can do that for you";
                Section2Bullet3Text = "We’ll publish on Dranono, and Zoopla. We’ll also publish on Rightmove if this is part of your package";

                Section3Bullet1Text = "If you choose ‘Hosted Viewings’ we’ll do your viewings for you. If not, you’ll have control of your viewings";
                Section3Bullet2Text = "Once your advert is live, we’ll help you through every step of the process, from receiving offers to completing your sale";
            }

            // Nothing is awaited here. This line only keeps the async signature.
            await Task.FromResult(true);
        }

        private void CallLpe()
        {
            try
            {
                // Unlike the report screen, this tracks before dialing, so the event is logged
                // even when the dialer throws.
                _eventTrackerService.TrackEvent("Report_CallLPEFromNextSteps");
                // With no report passed, reading ExpertPhoneNumber throws a
                // NullReferenceException. The catch below logs it in the same way as a dialer
                // failure.
                _deviceService.OpenPhoneDialer(ValuationReport.ExpertPhoneNumber);
            }
            catch(Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.ExternalResource, nameof(CallLpe));
            }
        }

        private async Task MessageLpe()
        {
            // Returns before navigating or tracking, because every chat argument below is read
            // from the report.
            if (ValuationReport == null)
                return;

            // The expert's id and name go in as the other party, alongside the property's id and
            // formatted address.
            var viewModelArgument = new Dictionary<string, object>
            {
                { "PropertyId", ValuationReport.PropertyId },
                { "PropertyAddress",  ValuationReport.FormattedAddress},
                { "OtherPartyId", ValuationReport.ExpertId },
                { "OtherPartyName", ValuationReport.Expert }
            };

            // Logs both the shared event name and a name specific to this screen, so both counts
            // include messages sent from here.
            await _navigationService.Navigate<ChatViewModel>(viewModelArgument);
            _eventTrackerService.TrackEvent("Report_Open_Message_Thread_With_Lpe");
            _eventTrackerService.TrackEvent("Report_MessageLPEFromNextSteps");
        }

        private async Task NavigateToInstruct()
        {
            // In demo mode no event is tracked and no page opens.
            if (DemoModeHelper.IsDemoModeEnabled())
                return;

            // ToLet is YesWord only when a report exists and its ForLet is true. A null report
            // gives null == true, which is false, so NoWord is sent.
            var customProperties = new Dictionary<string, string>
            {
                {"Area", "ValuationReport"},
                {"ToLet", ValuationReport?.ForLet == true ? AppResources.YesWord : AppResources.NoWord }
            };

            _eventTrackerService.TrackEvent("InstructAfterValuation", customProperties);
            // This event carries no custom properties, while the one above carries Area and ToLet.
            _eventTrackerService.TrackEvent("Report_InstructfromNextSteps");

            var viewModelArgument = new Dictionary<string, object>();
            viewModelArgument.Add("PageTitle", "Instruct Us");
            // Unlike the report screen, this opens the website login page with no property id and
            // no web view flags.
            viewModelArgument.Add("Url", _urlProvider.WebsiteLogin);

            // Both events above are already logged by this point, so they are tracked even if
            // opening the web view fails.
            await _navigationService.Navigate<NativeWebViewModel>(viewModelArgument);
        }
    }
}
