/*
 * Builds the "your property" screen for a property that is not yet published. It loads the
 * property's pre-active details by PropertyId from the property service and maps them to a
 * PropertyPreactiveModel. It then picks the title, expert texts and which next-steps block to show
 * from the last completed workflow step. The order is fixed: PropertyId must be set first, then
 * LoadPageData runs LoadPreactivePropertyModel, which calls SetPropertyState, which fills the
 * shared texts before calling one state method. The commands let the user open the valuation
 * report, instruct through the website, rearrange valuations, or call or message the assigned
 * expert.
 */
namespace Dranono.Mobile.Core.Property.ViewModels
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using MvvmCross;
    using Dranono.Mobile.Core.Appointments.ViewModels;
    using Dranono.Mobile.Core.Common.Helpers;
    using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
    using Dranono.Mobile.Core.Common.Utils;
    using Dranono.Mobile.Core.Common.ViewModels.Base;
    using Dranono.Mobile.Core.Messaging.ViewModels;
    using Dranono.Mobile.Core.Valuations.ViewModels;
    using Dranono.Mobile.Services.Common.Enums;
    using Dranono.Mobile.Services.Common.Extensions;
    using Dranono.Mobile.Services.Common.Helpers;
    using Dranono.Mobile.Services.Common.Http.Extensions;
    using Dranono.Mobile.Services.Offers.Services;
    using Dranono.Mobile.Services.Property.Enums;
    using Dranono.Mobile.Services.Property.Models.Domain;
    using Dranono.Mobile.Services.Property.Models.Extensions;
    using Dranono.Mobile.Services.Property.Services;
    using Dranono.Mobile.Services.Property.Services.Interfaces;
    using Xamarin.Forms;

    using Dranono.Mobile.Shared;
    using Dranono.Mobile.Shared.Common.Helpers;
    /// <summary>
    /// Each displayed value is a stored, bindable property that is written once per load by the
    /// state methods, not worked out when it is read. So a value from an earlier load stays until a
    /// later load overwrites it.
    /// </summary>
    public class UnpublishedPropertyViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplies the pre-active property details that drive every state below.
        /// </summary>
        private readonly IPropertyService _propertyService;
        /// <summary>
        /// Used only by CheckRequiresPreActiveConfirmation for the region check.
        /// </summary>
        private readonly IComplianceSalesService _complianceSalesService;
        /// <summary>
        /// Holds the mapped model from the last load. It is null before any load and after a load
        /// whose response had no content.
        /// </summary>
        private PropertyPreactiveModel _preactiveProperty;
        private bool _showDateOfAppointment;

        private string _frameTitle;
        private string _localExpertTitle;
        private string _localExpertText;
        private string _instructDranono;
        private string _instructNowOrDranonoBtn;
        private string _instructUsText;
        private string _instructUsThankYouText;
        private string _instructPBActionText;
        /// <summary>
        /// The Show… flags below choose which card or step list the view displays. The state
        /// methods only set them to true, and each state method sets a different one.
        /// </summary>
        private bool _showCustomLPEStateMessage;
        private bool _showInstructPbCard;
        private bool _showNextStepsCard;
        private bool _showPreparingAdvertSteps;
        private bool _showAdvertCreatedSteps;
        private bool _showAmendingAdvertSteps;
        private string _expertIsReviewingFeedbackText;
        private string _expertDealingWithAmendments;
        private string _expertPreparingAdvertText;
        private string _expertAdvertPreparedText;
        private string _expertWillPrepareText;
        private bool _hasExpert;
        private string _expertPhotoUrl;
        private string _chooseYourMarketingPriceAdvertText;
        private string _confirmYourMarketingPriceAdvertText;
        private string _suggestAmendmentsText;
        private string _rearrangeUpcomingValuationsText;
        private string _regCertPoint1;
        private string _regCertPoint2;
        private string _regCertPoint3;
        private bool _isNotDiy;
        private bool _showPendingRegCertSteps;
        private bool _hasScheduledMarketingDate;
        private string _scheduledMarketingDateText;
        private bool _showScheduledSteps;
        private string _scheduleAdvertPoint1;
        private string _scheduleAdvertPoint2;
        private string _scheduleAdvertPoint3;
        private string _scheduleAdvertPoint4;
        private bool _showPublishPendingRegCertSteps;
        private string _awaitingHomeReportPoint3;
        private string _awaitingHomeReportPoint4;
        private bool _showExpertCheckingAdvertSteps;
        private string _expertCheckingAdverPoint1;
        private string _expertCheckingAdverPoint2;
        private string _expertCheckingAdverPoint3;
        private bool _showExpertReviewedAdvertSteps;
        private string _expertReviewedAdverPoint1;
        private string _expertReviewedAdverPoint2;
        private string _expertReviewedAdverPoint3;

        /// <summary>
        /// Both services come from the caller, and the page title is set before any data loads.
        /// Every command is built through RateLimitCommandWrapper.Create. The two async actions are
        /// wrapped in HandleFault with their own method names, so faults from those tasks are
        /// reported under those names.
        /// </summary>
        public UnpublishedPropertyViewModel(IPropertyService propertyService, IComplianceSalesService complianceSalesService)
        {
            PageTitle = AppResources.YourPropertyText;
            _propertyService = propertyService;
            _complianceSalesService = complianceSalesService;

            // NavigateToValuationReport reads PreactiveProperty.Id and ValuationId, so this
            // command needs a successful load first.
            ViewValuationReportCommand = RateLimitCommandWrapper.Create(
                () => NavigateToValuationReport().HandleFault(nameof(NavigateToValuationReport)));

            VisitWebsiteCommand = RateLimitCommandWrapper.Create(RedirectToWebsite);
            InstructPbCommand = RateLimitCommandWrapper.Create(InstructPb);
            RearrangeValuationCommand = RateLimitCommandWrapper.Create(NavigateToUpcomingValuations);
            PhoneCommand = RateLimitCommandWrapper.Create(Phone);
            // Message reads PreactiveProperty.Expert, so it needs both a loaded model and an
            // assigned expert.
            MessageCommand = RateLimitCommandWrapper.Create(() => Message().HandleFault(nameof(Message)));
        }

        /// <summary>
        /// This must be set before LoadPageData runs. With no value, both loading methods return
        /// false at once and no service call is made.
        /// </summary>
        public int? PropertyId { get; set; }

        /// <summary>
        /// Set only in LoadPreactivePropertyModel, from the mapped response. Every state method
        /// except SetDefaultState reads it without a null check, which is why SetPropertyState
        /// returns early when it is null.
        /// </summary>
        public PropertyPreactiveModel PreactiveProperty
        {
            get => _preactiveProperty;
            set => RaiseAndUpdate(ref _preactiveProperty, value);
        }

        /// <summary>
        /// Set to true only in the valuation-booked and valuation-rearranged states, whatever the
        /// booking date turns out to be.
        /// </summary>
        public bool ShowDateOfAppointment
        {
            get => _showDateOfAppointment;
            set => RaiseAndUpdate(ref _showDateOfAppointment, value);
        }

        public string FrameTitle
        {
            get => _frameTitle;
            set => RaiseAndUpdate(ref _frameTitle, value);
        }

        public string LocalExpertTitle
        {
            get => _localExpertTitle;
            set => RaiseAndUpdate(ref _localExpertTitle, value);
        }

        public string LocalExpertText
        {
            get => _localExpertText;
            set => RaiseAndUpdate(ref _localExpertText, value);
        }

        public string InstructDranono
        {
            get => _instructDranono;
            set => RaiseAndUpdate(ref _instructDranono, value);
        }

        public string InstructNowOrDranonoBtn
        {
            get => _instructNowOrDranonoBtn;
            set => RaiseAndUpdate(ref _instructNowOrDranonoBtn, value);
        }

        public string InstructUsText
        {
            get => _instructUsText;
            set => RaiseAndUpdate(ref _instructUsText, value);
        }

        public string InstructUsThankYouText
        {
            get => _instructUsThankYouText;
            set => RaiseAndUpdate(ref _instructUsThankYouText, value);
        }

        public string InstructPBActionText
        {
            get => _instructPBActionText;
            set => RaiseAndUpdate(ref _instructPBActionText, value);
        }

        public bool ShowCustomLPEStateMessage
        {
            get => _showCustomLPEStateMessage;
            set => RaiseAndUpdate(ref _showCustomLPEStateMessage, value);
        }

        /// <summary>
        /// Shown only in the valuation states, together with the custom expert message flag.
        /// </summary>
        public bool ShowInstructPbCard
        {
            get => _showInstructPbCard;
            set => RaiseAndUpdate(ref _showInstructPbCard, value);
        }

        /// <summary>
        /// Controls the outer next-steps card. Each step flag's setter copies its own value here,
        /// so the last step flag written decides whether the card shows.
        /// </summary>
        public bool ShowNextStepsCard
        {
            get => _showNextStepsCard;
            set => RaiseAndUpdate(ref _showNextStepsCard, value);
        }

        /// <summary>
        /// Writing this flag also writes ShowNextStepsCard with the same value. The other five step
        /// flags follow the same pattern.
        /// </summary>
        public bool ShowPreparingAdvertSteps
        {
            get => _showPreparingAdvertSteps;
            set
            {
                RaiseAndUpdate(ref _showPreparingAdvertSteps, value);
                ShowNextStepsCard = value;
            }
        }

        public bool ShowAdvertCreatedSteps
        {
            get => _showAdvertCreatedSteps;
            set
            {
                RaiseAndUpdate(ref _showAdvertCreatedSteps, value);
                ShowNextStepsCard = value;
            }
        }

        public bool ShowAmendingAdvertSteps
        {
            get => _showAmendingAdvertSteps;
            set
            {
                RaiseAndUpdate(ref _showAmendingAdvertSteps, value);
                ShowNextStepsCard = value;
            }
        }

        public string ExpertIsReviewingFeedbackText
        {
            get => _expertIsReviewingFeedbackText;
            set => RaiseAndUpdate(ref _expertIsReviewingFeedbackText, value);
        }

        public string ExpertDealingWithAmendments
        {
            get => _expertDealingWithAmendments;
            set => RaiseAndUpdate(ref _expertDealingWithAmendments, value);
        }

        public string ExpertPreparingAdvertText
        {
            get => _expertPreparingAdvertText;
            set => RaiseAndUpdate(ref _expertPreparingAdvertText, value);
        }

        public string ExpertAdvertPreparedText
        {
            get => _expertAdvertPreparedText;
            set => RaiseAndUpdate(ref _expertAdvertPreparedText, value);
        }

        public string ExpertWillPrepareText
        {
            get => _expertWillPrepareText;
            set => RaiseAndUpdate(ref _expertWillPrepareText, value);
        }

        public bool HasExpert
        {
            get => _hasExpert;
            set => RaiseAndUpdate(ref _hasExpert, value);
        }

        public string ExpertPhotoUrl
        {
            get => _expertPhotoUrl;
            set => RaiseAndUpdate(ref _expertPhotoUrl, value);
        }

        public string ChooseYourMarketingPriceAdvertText
        {
            get => _chooseYourMarketingPriceAdvertText;
            set => RaiseAndUpdate(ref _chooseYourMarketingPriceAdvertText, value);
        }

        public string ConfirmYourMarketingPriceAdvertText
        {
            get => _confirmYourMarketingPriceAdvertText;
            set => RaiseAndUpdate(ref _confirmYourMarketingPriceAdvertText, value);
        }

        public string SuggestAmendmentsText
        {
            get => _suggestAmendmentsText;
            set => RaiseAndUpdate(ref _suggestAmendmentsText, value);
        }

        public string RearrangeUpcomingValuationsText
        {
            get => _rearrangeUpcomingValuationsText;
            set => RaiseAndUpdate(ref _rearrangeUpcomingValuationsText, value);
        }

        public string RegCertPoint1
        {
            get => _regCertPoint1;
            set => RaiseAndUpdate(ref _regCertPoint1, value);
        }

        public string RegCertPoint2
        {
            get => _regCertPoint2;
            set => RaiseAndUpdate(ref _regCertPoint2, value);
        }

        public string RegCertPoint3
        {
            get => _regCertPoint3;
            set => RaiseAndUpdate(ref _regCertPoint3, value);
        }

        /// <summary>
        /// Set by the pending certificate state from PreactiveProperty.IsDiy. It is true when the
        /// property is not DIY.
        /// </summary>
        public bool IsNotDiy
        {
            get => _isNotDiy;
            set => RaiseAndUpdate(ref _isNotDiy, value);
        }

        public bool ShowPendingRegCertSteps
        {
            get => _showPendingRegCertSteps;
            set
            {
                RaiseAndUpdate(ref _showPendingRegCertSteps, value);
                ShowNextStepsCard = value;
            }
        }

        /// <summary>
        /// Set in both the schedule and pending certificate states from whether
        /// ScheduledMarketingDate has a value.
        /// </summary>
        public bool HasScheduledMarketingDate
        {
            get => _hasScheduledMarketingDate;
            set => RaiseAndUpdate(ref _hasScheduledMarketingDate, value);
        }

        /// <summary>
        /// Filled only when a scheduled marketing date exists. Otherwise it keeps whatever value it
        /// held before.
        /// </summary>
        public string ScheduledMarketingDateText
        {
            get => _scheduledMarketingDateText;
            set => RaiseAndUpdate(ref _scheduledMarketingDateText, value);
        }

        public bool ShowScheduledSteps
        {
            get => _showScheduledSteps;
            set
            {
                RaiseAndUpdate(ref _showScheduledSteps, value);
                ShowNextStepsCard = value;
            }
        }

        public string ScheduleAdvertPoint1
        {
            get => _scheduleAdvertPoint1;
            set => RaiseAndUpdate(ref _scheduleAdvertPoint1, value);
        }

        public string ScheduleAdvertPoint2
        {
            get => _scheduleAdvertPoint2;
            set => RaiseAndUpdate(ref _scheduleAdvertPoint2, value);
        }

        public string ScheduleAdvertPoint3
        {
            get => _scheduleAdvertPoint3;
            set => RaiseAndUpdate(ref _scheduleAdvertPoint3, value);
        }

        public string ScheduleAdvertPoint4
        {
            get => _scheduleAdvertPoint4;
            set => RaiseAndUpdate(ref _scheduleAdvertPoint4, value);
        }

        public bool ShowPublishPendingRegCertSteps
        {
            get => _showPublishPendingRegCertSteps;
            set
            {
                RaiseAndUpdate(ref _showPublishPendingRegCertSteps, value);
                ShowNextStepsCard = value;
            }
        }

        /// <summary>
        /// Only points 3 and 4 of the awaiting home report list are built in code. They take the
        /// expert label and the advert word.
        /// </summary>
        public string AwaitingHomeReportPoint3
        {
            get => _awaitingHomeReportPoint3;
            set => RaiseAndUpdate(ref _awaitingHomeReportPoint3, value);
        }

        public string AwaitingHomeReportPoint4
        {
            get => _awaitingHomeReportPoint4;
            set => RaiseAndUpdate(ref _awaitingHomeReportPoint4, value);
        }

        public bool ShowExpertCheckingAdvertSteps
        {
            get => _showExpertCheckingAdvertSteps;
            set
            {
                RaiseAndUpdate(ref _showExpertCheckingAdvertSteps, value);
                ShowNextStepsCard = value;
            }
        }

        public string ExpertCheckingAdvertPoint1
        {
            get => _expertCheckingAdverPoint1;
            set => RaiseAndUpdate(ref _expertCheckingAdverPoint1, value);
        }

        public string ExpertCheckingAdvertPoint2
        {
            get => _expertCheckingAdverPoint2;
            set => RaiseAndUpdate(ref _expertCheckingAdverPoint2, value);
        }

        public string ExpertCheckingAdvertPoint3
        {
            get => _expertCheckingAdverPoint3;
            set => RaiseAndUpdate(ref _expertCheckingAdverPoint3, value);
        }

        public bool ShowExpertReviewedAdvertSteps
        {
            get => _showExpertReviewedAdvertSteps;
            set
            {
                RaiseAndUpdate(ref _showExpertReviewedAdvertSteps, value);
                ShowNextStepsCard = value;
            }
        }

        public string ExpertReviewedAdvertPoint1
        {
            get => _expertReviewedAdverPoint1;
            set => RaiseAndUpdate(ref _expertReviewedAdverPoint1, value);
        }

        public string ExpertReviewedAdvertPoint2
        {
            get => _expertReviewedAdverPoint2;
            set => RaiseAndUpdate(ref _expertReviewedAdverPoint2, value);
        }

        public string ExpertReviewedAdvertPoint3
        {
            get => _expertReviewedAdverPoint3;
            set => RaiseAndUpdate(ref _expertReviewedAdverPoint3, value);
        }

        /// <summary>
        /// The six commands are created in the constructor. Their setters stay public, but this
        /// class never reassigns them.
        /// </summary>
        public ICommand ViewValuationReportCommand { get; set; }

        public ICommand VisitWebsiteCommand { get; set; }

        public ICommand RearrangeValuationCommand { get; set; }

        public ICommand PhoneCommand { get; set; }

        public ICommand MessageCommand { get; set; }

        public ICommand InstructPbCommand { get; set; }

        /// <summary>
        /// Success here depends only on loading the pre-active details. The region check below is
        /// not part of this path.
        /// </summary>
        protected override async Task<bool> LoadPageData()
        {
            return await LoadPreactivePropertyModel();
        }

        /// <summary>
        /// Asks the compliance service for a boolean region check result for the current property.
        /// Every failure path gives false: no id, a null or unsuccessful response, or a thrown
        /// exception. So a caller cannot tell "not required" apart from "check failed".
        /// </summary>
        private async Task<bool> CheckRequiresPreActiveConfirmation()
        {
            try
            {
                if (PropertyId.HasValue == false)
                {
                    return false;
                }

                // The task options come from the compliance helper here, while the loading method
                // below uses the property helper's options.
                var userTaskJson = ComplianceSalesServiceOptionsHelper.UserTaskJson;

                var checkResult = await _complianceSalesService.GetPropertyRegionCheckResult(userTaskJson, PropertyId.Value);

                // A null response counts as failure just like an unsuccessful one. It is logged
                // only when FailedException gives back an exception.
                if (checkResult is null || !checkResult.IsSuccessStatusCode)
                {
                    var exception = checkResult?.FailedException();

                    if (exception != null)
                    {
                        Logger.Error(exception);

                        EventTracker.TrackException(
                            exception,
                            EventAreaTypes.Property,
                            "UnpublishedPropertyViewModel.CheckRequiresPreActiveConfirmation-Response",
                            $"PropertyId:{PropertyId}",
                            AppGlobals.ToDictionary());
                    }

                    return false;
                }

                // Reached only on a successful response, so the content is the service's answer.
                return checkResult.Content;
            }
            catch (Exception exception)
            {
                // Thrown exceptions are tracked but not passed to Logger.Error. The
                // failed-response path above does both.
                EventTracker.TrackException(
                    exception,
                    EventAreaTypes.Property,
                    "UnpublishedPropertyViewModel.CheckRequiresPreActiveConfirmation",
                    $"PropertyId:{PropertyId}",
                    AppGlobals.ToDictionary());

                return false;
            }
        }

        /// <summary>
        /// Fetches the pre-active details, maps them, and applies the display state. It returns
        /// true once SetPropertyState has run. It returns false when there is no id, when the
        /// response fails as tested below, or when anything throws, and that includes a
        /// NullReferenceException from a state method that reads a missing Expert.
        /// </summary>
        private async Task<bool> LoadPreactivePropertyModel()
        {
            try
            {
                if (PropertyId.HasValue == false)
                {
                    return false;
                }

                // The task options come from the property service helper, not from the compliance
                // helper used by the region check.
                var userTaskJson = PropertyServiceOptionsHelper.UserTaskJson;

                var getPreactivePropertyDetailsTask = _propertyService.GetPreactivePropertyDetails(userTaskJson, PropertyId.Value);

                var response = await getPreactivePropertyDetailsTask;

                // Both parts of this test must hold. A successful response with null content goes
                // on, and so does a null response, because null == false is false. Either way
                // PreactiveProperty becomes null and the method returns true, with only the expert
                // and shared texts filled.
                if (response?.Content is null && response?.IsSuccessStatusCode == false)
                {
                    var exception = response?.FailedException();

                    if (exception != null)
                    {
                        Logger.Error(exception);

                        EventTracker.TrackException(
                            exception,
                            EventAreaTypes.Property,
                            "UnpublishedPropertyViewModel.LoadPropertyPreactiveModel-Response",
                            $"PropertyId:{PropertyId}",
                            AppGlobals.ToDictionary());
                    }

                    return false;
                }

                // The null-conditional operators leave PreactiveProperty null when the response or
                // its content is missing, instead of throwing.
                PreactiveProperty = response?.Content?.MapToPropertyPreactive();

                // This must come after the assignment above, because every state method reads
                // PreactiveProperty.
                SetPropertyState();

                return true;
            }
            catch (Exception exception)
            {
                // This catch also covers exceptions thrown inside SetPropertyState. A partly
                // applied state then stays visible while the method returns false.
                EventTracker.TrackException(
                    exception,
                    EventAreaTypes.Property,
                    "UnpublishedPropertyViewModel.LoadPropertyPreactiveModel",
                    $"PropertyId:{PropertyId}",
                    AppGlobals.ToDictionary());

                return false;
            }
        }

        /// <summary>
        /// Sets the fields shared by all states, then sends the last completed workflow step to
        /// exactly one state method. Each state method sets FrameTitle and its own flags and point
        /// texts, and leaves the others alone.
        /// </summary>
        private void SetPropertyState()
        {
            LocalExpertTitle = AppResources.ResourceManager.GetString("YourLocalPropertyExpert", CultureInfo.CurrentCulture);
            // The advert and upcoming valuations words are lowered so they can sit mid-sentence in
            // the format strings. For example, a resource value of "Advert" becomes "advert" in
            // "Your advert is ready".
            var advertText = AppResources.ResourceManager.GetString("AdvertText", CultureInfo.CurrentCulture).ToLower();
            var upcomingValuationsText = AppResources.ResourceManager.GetString("UpcomingValuations", CultureInfo.CurrentCulture).ToLower();
            var valuationText = AppResources.ResourceManager.GetString("Valuation", CultureInfo.CurrentCulture);
            var localPropertyExpert = AppResources.ResourceManager.GetString("LocalPropertyExpert", CultureInfo.CurrentCulture);
            // The valuation word is lowered the same way, but after the expert label was read, so
            // the label keeps its original case.
            valuationText = valuationText.ToLower();

            // These run before the null check below, so a null model clears the expert flag and
            // photo instead of leaving values from an earlier load.
            HasExpert = PreactiveProperty?.Expert != null;
            ExpertPhotoUrl = PreactiveProperty?.Expert?.ImageUrl;

            // The shared texts are built even with no model. In that case string.Format puts an
            // empty string where the expert's name goes.
            SetRegionalText(advertText, upcomingValuationsText);

            // Stops here with no model, so no FrameTitle or step flag is set.
            if (PreactiveProperty == null)
            {
                return;
            }

            // Paired cases share one state method: valuation booked or rearranged, advert created
            // or brochure created, sent to compliance or certificate ordered, expert check or
            // amend advert, and reviewed amendments or ready to publish.
            switch (PreactiveProperty.LastActionCompleted)
            {
                case WorkflowStepType.None:
                    SetDefaultState();
                    break;
                case WorkflowStepType.ValuationBooked:
                case WorkflowStepType.ValuationRearranged:
                    SetValutionState(valuationText);
                    break;
                case WorkflowStepType.AssignOrChangeExpert:
                    SetPreparingAdvertState(advertText);
                    break;
                case WorkflowStepType.AdvertCreated:
                case WorkflowStepType.ExpertCreateBrochure:
                    SetAdvertHasBeenCreatedState(advertText);
                    break;
                case WorkflowStepType.ClientAmendedAdvert:
                    SetClientHasAmendedAdvertState(advertText);
                    break;
                case WorkflowStepType.ScheduleAdvert:
                    SetScheduleState(advertText);
                    break;
                case WorkflowStepType.ValuationSentToCompliance:
                case WorkflowStepType.OrderedRegulatoryCertificate:
                    SetPendingRegCert(advertText, localPropertyExpert);
                    break;
                case WorkflowStepType.ExpertCheckAdvert:
                case WorkflowStepType.AmendAdvert:
                    SetExpertCheckingAdvertState(advertText);
                    break;
                case WorkflowStepType.ExpertReviewedAmendments:
                case WorkflowStepType.ReadyToPublish:
                    SetExpertReviewedAdvertState(advertText);
                    break;
                // Any step not listed above falls back to the default title, the same as None.
                default:
                    SetDefaultState();
                    break;
            }
        }

        /// <summary>
        /// Builds the texts that the step lists use in several states. Each one is the advert or
        /// upcoming valuations word, and sometimes the expert's full name, placed into a resource
        /// format string.
        /// </summary>
        private void SetRegionalText(string advertText, string upcomingValuationsText)
        {
            ChooseYourMarketingPriceAdvertText = string.Format(AppResources.UnpublishedProperty_ChooseMarketingPriceText, advertText);
            ConfirmYourMarketingPriceAdvertText = string.Format(AppResources.UnpublishedProperty_ConfirmMarketingPriceText, advertText);
            SuggestAmendmentsText = string.Format(AppResources.UnpublishedProperty_SuggestAmendmentsText, advertText);
            RearrangeUpcomingValuationsText = string.Format(AppResources.UnpublishedProperty_RearrangeUpcomingValuationsText, upcomingValuationsText);
            // The expert's name is the first format argument and the advert word the second. A
            // missing expert gives an empty name instead of an exception.
            ExpertIsReviewingFeedbackText = string.Format(AppResources.UnpublishedProperty_ExpertReviewingFeedback, PreactiveProperty?.Expert?.FullName, advertText);
            ExpertPreparingAdvertText = string.Format(AppResources.UnpublishedProperty_ExpertPreparingAdvert, PreactiveProperty?.Expert?.FullName, advertText);
            ExpertAdvertPreparedText = string.Format(AppResources.UnpublishedProperty_ExpertAdvertPreparedText, PreactiveProperty?.Expert?.FullName, advertText);
            ExpertWillPrepareText = string.Format(AppResources.UnpublishedProperty_ExpertWillPrepareText, PreactiveProperty?.Expert?.FullName, advertText);
            // This text is read through ResourceManager with the current culture instead of a
            // typed AppResources property, but it is formatted with the same two arguments.
            var expertDealingWithAmendmentsBase = AppResources.ResourceManager.GetString("UnpublishedProperty_ExpertDealingWithAmendments", CultureInfo.CurrentCulture);
            ExpertDealingWithAmendments = string.Format(expertDealingWithAmendmentsBase, PreactiveProperty?.Expert?.FullName, advertText);
        }

        /// <summary>
        /// Resets only the frame title to the page title. Flags and texts from an earlier load are
        /// not cleared.
        /// </summary>
        private void SetDefaultState()
        {
            FrameTitle = AppResources.YourPropertyText;
        }

        /// <summary>
        /// Turns on the three valuation flags, then chooses a sub-state by comparing the booked
        /// expert date with the local time now. With no date, or a date exactly equal to now,
        /// neither sub-state runs, so FrameTitle and the instruct texts keep their earlier values.
        /// </summary>
        private void SetValutionState(string valuationText)
        {
            ShowDateOfAppointment = true;
            ShowInstructPbCard = true;
            ShowCustomLPEStateMessage = true;

            // The comparisons use DateTime.Now, so the result depends on the device clock and the
            // kind of the stored date.
            if (PreactiveProperty.BookExpertDate.HasValue && PreactiveProperty.BookExpertDate > DateTime.Now)
            {
                SetUpcomingValuationState(valuationText);
            }
            else if (PreactiveProperty.BookExpertDate.HasValue && PreactiveProperty.BookExpertDate < DateTime.Now)
            {
                SetValuationHasPassedState(valuationText);
            }
        }

        /// <summary>
        /// Used for a booking in the future. It needs PreactiveProperty.Expert, because it reads
        /// Forename without a null check.
        /// </summary>
        private void SetUpcomingValuationState(string valuationText)
        {
            FrameTitle = string.Format(AppResources.UnpublishedProperty_UpcomingValuationTitle, valuationText);
            // The expert's first name fills the local expert text. A null Expert throws here, and
            // the exception is caught by LoadPreactivePropertyModel.
            LocalExpertText = string.Format(AppResources.UnpublishedProperty_UpcomingValuationLPE, PreactiveProperty.Expert.Forename);

            // SiteConfig.EnablePreChristmasText switches all four instruct texts together between
            // two sets of resource strings.
            InstructUsText = SiteConfig.EnablePreChristmasText
                ? AppResources.UnpublishedProperty_ValuationMoneyBackGuarantee
                : AppResources.UnpublishedProperty_UpcomingValuationInstructUs;

            InstructNowOrDranonoBtn = SiteConfig.EnablePreChristmasText
                ? AppResources.UnpublishedProperty_InstructNow
                : AppResources.UnpublishedProperty_InstructDranono;

            InstructDranono = SiteConfig.EnablePreChristmasText
                ? AppResources.UnpublishedProperty_ChooseDranono
                : AppResources.UnpublishedProperty_ReadyToInstruct;

            // Both branches go through string.Format. The first has no arguments, so the resource
            // is used as it is.
            InstructUsThankYouText = SiteConfig.EnablePreChristmasText
                ? string.Format(AppResources.UnpublishedProperty_ValuationPropertyOnMarket)
                : string.Format(AppResources.UnpublishedProperty_ValuationPassedInstructUs, valuationText);
        }

        /// <summary>
        /// Used for a booking in the past. The instruct button texts are set first, then the title
        /// and expert text depend on whether a valuation already exists.
        /// </summary>
        private void SetValuationHasPassedState(string valuationText)
        {
            InstructDranono = SiteConfig.EnablePreChristmasText
                ? AppResources.UnpublishedProperty_ChooseDranono
                : AppResources.UnpublishedProperty_InstructDranono;

            InstructNowOrDranonoBtn = SiteConfig.EnablePreChristmasText
                ? AppResources.UnpublishedProperty_InstructNow
                : AppResources.UnpublishedProperty_InstructDranono;

            InstructPBActionText = SiteConfig.EnablePreChristmasText
                ? AppResources.UnpublishedProperty_ValuationInstructPB
                : AppResources.UnpublishedProperty_InstructPBActionLabel;

            // With a valuation present, only the title and expert text change. The InstructUs
            // texts keep whatever earlier values they held.
            if (PreactiveProperty.HasValuation)
            {
                FrameTitle = AppResources.UnpublishedProperty_InstructDranono;
                LocalExpertText = LocalExpertText = string.Format(AppResources.UnpublishedProperty_LPEHasValuation, PreactiveProperty.Expert.Forename, valuationText);
            }
            else
            {
                FrameTitle = string.Format(AppResources.UnpublishedProperty_ValuationPassedTitle, valuationText);
                LocalExpertText = string.Format(AppResources.UnpublishedProperty_ValuationPassedLPE, PreactiveProperty.Expert.Forename, valuationText);

                InstructUsText = SiteConfig.EnablePreChristmasText
                    ? string.Format(AppResources.UnpublishedProperty_ValuationInstructPB)
                    : string.Format(AppResources.UnpublishedProperty_ValuationPassedInstructUs, valuationText);

                InstructUsThankYouText = SiteConfig.EnablePreChristmasText
                    ? string.Format(AppResources.UnpublishedProperty_ValuationMoneyBackGuarantee)
                    : string.Format(AppResources.UnpublishedProperty_ValuationPassedInstructUs, valuationText);
            }
        }

        /// <summary>
        /// Sets the preparing advert title and the expert title, then turns on the preparing steps,
        /// which also shows the next-steps card.
        /// </summary>
        private void SetPreparingAdvertState(string advertText)
        {
            // advertText is already lowered in SetPropertyState, so this second ToLower gives the
            // same text.
            FrameTitle = string.Format(AppResources.UnpublishedProperty_PreparingAdvertTitle, advertText.ToLower());
            LocalExpertTitle = AppResources.ResourceManager.GetString("YourLPEOnAdvertAwaitingReview", CultureInfo.CurrentCulture);
            ShowPreparingAdvertSteps = true;
        }

        /// <summary>
        /// Shared by the advert created and expert created brochure steps. It uses the same expert
        /// title as the preparing state.
        /// </summary>
        private void SetAdvertHasBeenCreatedState(string advertText)
        {
            FrameTitle = string.Format(AppResources.UnpublishedProperty_AdvertReadyTitle, advertText);
            LocalExpertTitle = AppResources.ResourceManager.GetString("YourLPEOnAdvertAwaitingReview", CultureInfo.CurrentCulture);
            ShowAdvertCreatedSteps = true;
        }

        /// <summary>
        /// Keeps the default expert title set in SetPropertyState. It relies on
        /// ExpertDealingWithAmendments and SuggestAmendmentsText from SetRegionalText.
        /// </summary>
        private void SetClientHasAmendedAdvertState(string advertText)
        {
            FrameTitle = string.Format(AppResources.UnpublishedProperty_AmendedAdvertTitle, advertText);
            ShowAmendingAdvertSteps = true;
        }

        /// <summary>
        /// Builds the scheduled advert list. The date text has to be set before
        /// ScheduleAdvertPoint1, because point 1 includes it.
        /// </summary>
        private void SetScheduleState(string advertText)
        {
            // The date uses the short date-time display format. With no date, the text keeps its
            // earlier value, and that is null on a first load.
            if (PreactiveProperty.ScheduledMarketingDate.HasValue)
            {
                ScheduledMarketingDateText = string.Format(AppResources.UnpublishedProperty_ScheduledDate, PreactiveProperty.ScheduledMarketingDate.Value.ToString(DateTimeFormat.DisplayShortDateTime.ToStringFormat()));
            }

            FrameTitle = string.Format(AppResources.UnpublishedProperty_ScheduleAdvertTitle, advertText);
            // When ScheduledMarketingDateText is null, string.Format inserts an empty string, so
            // point 1 still renders, just without a date.
            ScheduleAdvertPoint1 = string.Format(AppResources.UnpublishedProperty_ScheduleAdvertPoint1, advertText, ScheduledMarketingDateText);
            ScheduleAdvertPoint2 = string.Format(AppResources.UnpublishedProperty_ScheduleAdvertPoint2, advertText);
            ScheduleAdvertPoint3 = string.Format(AppResources.UnpublishedProperty_ScheduleAdvertPoint3, advertText);
            ShowScheduledSteps = true;
            // Set last, so the date line is shown only when a date exists, even if the text holds
            // an older value.
            HasScheduledMarketingDate = PreactiveProperty.ScheduledMarketingDate.HasValue;
        }

        /// <summary>
        /// Covers the sent-to-compliance and certificate-ordered steps. A home report that is
        /// already ordered shows the awaiting home report list. Every other case shows the
        /// scheduling list, for example an ordered certificate of another type, or a home report
        /// that is not yet ordered.
        /// </summary>
        private void SetPendingRegCert(string advertText, string localPropertyExpert)
        {
            // Every certificate type other than HomeReport is handled as the EPC/HMO case further
            // down.
            var isHomeReport = PreactiveProperty.RegulatoryCertificateType == RegulatoryCertificateType.HomeReport;
            HasScheduledMarketingDate = PreactiveProperty.ScheduledMarketingDate.HasValue;
            if (PreactiveProperty.ScheduledMarketingDate.HasValue)
            {
                ScheduledMarketingDateText = string.Format(AppResources.UnpublishedProperty_ScheduledDate, PreactiveProperty.ScheduledMarketingDate.Value.ToString(DateTimeFormat.DisplayShortDateTime.ToStringFormat()));
            }

            // Both conditions must hold. A home report with RegulatoryCertificateIsOrdered false
            // goes to the scheduling branch, which names the home report.
            if (isHomeReport && PreactiveProperty.RegulatoryCertificateIsOrdered)
            {
                SetPublishPendingRegCert(advertText, localPropertyExpert);
            }
            else
            {
                SetSchedulePendingRegCertState(advertText, isHomeReport);
            }
        }

        /// <summary>
        /// Uses a fixed title and fills only points 3 and 4, placing the local property expert
        /// label and the advert word into them.
        /// </summary>
        private void SetPublishPendingRegCert(string advertText, string localPropertyExpert)
        {
            FrameTitle = AppResources.UnpublishedProperty_AwaitingHomeReportTitle;
            AwaitingHomeReportPoint3 = string.Format(AppResources.UnpublishedProperty_AwaitingHomeReportPoint3, localPropertyExpert, advertText);
            AwaitingHomeReportPoint4 = string.Format(AppResources.UnpublishedProperty_AwaitingHomeReportPoint4, advertText);
            ShowPublishPendingRegCertSteps = true;
        }

        /// <summary>
        /// Names the certificate in the title and the points. For a certificate that is not a home
        /// report, certType is the EPC/HMO text, so the title reads as that certificate.
        /// </summary>
        private void SetSchedulePendingRegCertState(string advertText, bool isHomeReport)
        {
            var isNotDiy = PreactiveProperty.IsDiy == false;
            var certType = isHomeReport ? AppResources.HomeReportText : AppResources.EpcHmoText;
            // For DIY properties the extra clause in point 2 becomes an empty string, so point 2
            // drops that sentence.
            var headerA = isNotDiy ? AppResources.UnpublishedProperty_RegCertPoint2A : string.Empty;

            // The format gets the certificate name. For example, with the home report text it
            // shows the home report title.
            FrameTitle = string.Format(AppResources.RegCertNameText, certType);
            RegCertPoint1 = string.Format(AppResources.UnpublishedProperty_RegCertPoint1, certType);
            RegCertPoint2 = string.Format(AppResources.UnpublishedProperty_RegCertPoint2, certType, advertText, headerA);
            RegCertPoint3 = string.Format(AppResources.UnpublishedProperty_RegCertPoint3, advertText);
            ShowPendingRegCertSteps = true;
            IsNotDiy = isNotDiy;
        }

        /// <summary>
        /// Shared by the expert check advert and amend advert steps. It fills three points, each
        /// with the advert word.
        /// </summary>
        private void SetExpertCheckingAdvertState(string advertText)
        {
            FrameTitle = string.Format(AppResources.UnpublishedProperty_ExpertCheckingAdvertTitle, advertText);
            ExpertCheckingAdvertPoint1 = string.Format(AppResources.UnpublishedProperty_ExpertCheckingAdvertPoint1, advertText);
            ExpertCheckingAdvertPoint2 = string.Format(AppResources.UnpublishedProperty_ExpertCheckingAdvertPoint2, advertText);
            ExpertCheckingAdvertPoint3 = string.Format(AppResources.UnpublishedProperty_ExpertCheckingAdvertPoint3, advertText);
            ShowExpertCheckingAdvertSteps = true;
        }

        /// <summary>
        /// Shared by the reviewed amendments and ready to publish steps. It follows the same
        /// three-point pattern as the checking state.
        /// </summary>
        private void SetExpertReviewedAdvertState(string advertText)
        {
            FrameTitle = string.Format(AppResources.UnpublishedProperty_ExpertReviewedAdvertTitle, advertText);
            ExpertReviewedAdvertPoint1 = string.Format(AppResources.UnpublishedProperty_ExpertReviewedAdvertPoint1, advertText);
            ExpertReviewedAdvertPoint2 = string.Format(AppResources.UnpublishedProperty_ExpertReviewedAdvertPoint2, advertText);
            ExpertReviewedAdvertPoint3 = string.Format(AppResources.UnpublishedProperty_ExpertReviewedAdvertPoint3, advertText);
            ShowExpertReviewedAdvertSteps = true;
        }

        /// <summary>
        /// Passes the property id and valuation id to the valuation report view model. It needs a
        /// loaded model, because PreactiveProperty is read without a null check.
        /// </summary>
        private async Task NavigateToValuationReport()
        {
            var parameters = new System.Collections.Generic.Dictionary<string, object>
            {
                { "PropertyId", PreactiveProperty.Id },
                { "ValuationId", PreactiveProperty.ValuationId }
            };

            // The navigation service is resolved from the MvvmCross IoC container on each call,
            // while the other navigation methods use Navigator.
            await Mvx.IoCProvider.Resolve<INavigationService>().Navigate<ValuationReportViewModel>(parameters);
        }

        /// <summary>
        /// The first event is always tracked. In demo mode nothing else happens: no second event
        /// and no browser.
        /// </summary>
        private void InstructPb()
        {
            EventTracker.TrackEvent("YourProperty_InstructUs");
            // Outside demo mode it records the instruct event and opens the website base URL in
            // the system browser.
            if (!DemoModeHelper.IsDemoModeEnabled())
            {
                EventTracker.TrackEvent("InstructAfterValuation", "UnpublishedProperty", null, null);
                Device.OpenUri(new Uri(Common.Utils.Urls.Website.BaseUrl));
            }
        }

        /// <summary>
        /// Opens the same base URL as InstructPb, but tracks no event and has no demo-mode check.
        /// </summary>
        private void RedirectToWebsite()
        {
            Device.OpenUri(new Uri(Common.Utils.Urls.Website.BaseUrl));
        }

        /// <summary>
        /// Opens the appointments list, where upcoming valuations can be rearranged. It reads no
        /// property data.
        /// </summary>
        private void NavigateToUpcomingValuations()
        {
            Navigator.NavigateToNative<AppointmentsListViewModel>();
        }

        /// <summary>
        /// Builds a telephone URI from the expert's number. The event is tracked even when no URI
        /// results.
        /// </summary>
        private void Phone()
        {
            EventTracker.TrackEvent("YourProperty_CallLPE");

            // Needs a loaded model with an expert. When UriForTelephone returns null, no dialler
            // is opened.
            var uri = UriHelper.UriForTelephone(PreactiveProperty.Expert.PhoneNumber);

            if (uri != null)
            {
                Device.OpenUri(uri);
            }
        }

        /// <summary>
        /// Opens chat with the assigned expert, passing the property id, the address, and the
        /// expert's agent id and full name as the other party.
        /// </summary>
        private async Task Message()
        {
            EventTracker.TrackEvent("YourProperty_MessageLPE");
            // Every value is read without null checks, so the model and its Expert must be
            // present. Any exception here goes to the HandleFault wrapper set up in the
            // constructor.
            await Navigator.NavigateToNativeAsync<ChatViewModel>(new System.Collections.Generic.Dictionary<string, object>
                {
                    { "PropertyId", PreactiveProperty.Id },
                    { "PropertyAddress", PreactiveProperty.Address },
                    { "OtherPartyId", PreactiveProperty.Expert.AgentId },
                    { "OtherPartyName", PreactiveProperty.Expert.FullName }
                });
        }
    }
}
