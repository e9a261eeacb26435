/*
 * Holds the catalogue of string constants that name tracked events, grouped by app area under
 * section comments, with no state or methods. Each value is fixed at compile time in one of two
 * ways. nameof yields the field's own identifier, and an explicit literal usually follows an
 * Area_Action pattern with underscores. Because these are const fields, C# copies each value into
 * every call site when that code is compiled, so a changed value reaches other assemblies only
 * after they are rebuilt. Callers receive only the string value, so two fields whose names read
 * alike can still yield differently shaped strings.
 */
using System;

namespace Dranono.Mobile.Services.Common.Enums
{
	/// <summary>
	/// Being static, the class cannot be instantiated or hold instance data. Every member is a
	/// compile-time constant, so any of them can also serve as a case label in a switch statement
	/// or as an attribute argument.
	/// </summary>
	public static class TrackedEvents
	{
        // LOGIN Events //
        public const string LoginFailedWithUnexpectedError = nameof(LoginFailedWithUnexpectedError);
        public const string LoginFailedDetailsNotRecognised = nameof(LoginFailedDetailsNotRecognised);
        public const string LoginFailedEmailNotValidated = nameof(LoginFailedEmailNotValidated);
        public const string LoginFailedCaptchaRequired = nameof(LoginFailedCaptchaRequired);
        public const string LoginSuccess = nameof(LoginSuccess);
        public const string ReauthenticationSucceeded = nameof(ReauthenticationSucceeded);
        public const string ReauthenticationFailed = nameof(ReauthenticationFailed);
        public const string LoginTappedSuccess = nameof(LoginTappedSuccess);
        public const string LogOut = nameof(LogOut);

        /// <summary>
        /// Values from here are explicit literals, so renaming the field leaves what is recorded
        /// unchanged, while editing the literal changes the value even though the identifier stays
        /// the same. The literal splits words with underscores, giving Login_TapForgottenPassword,
        /// where the identifier has none.
        /// </summary>
        public const string LoginTapForgottenPassword = "Login_TapForgottenPassword";
        public const string MenuTappedLogout = "Menu_TappedLogout";
        /// <summary>
        /// The value keeps a separate Tap segment, Menu_Tap_MortgageService, the same three-part
        /// shape as Home_Tap_MortgageService further down. The neighbouring Menu_TappedLogout has
        /// only two parts.
        /// </summary>
        public const string MenuTapMortgageService = "Menu_Tap_MortgageService";

        // LEAVE FEEDBACK Events //
        public const string MarketingPriceUpdated = nameof(MarketingPriceUpdated);
        public const string LeaveFeedbackDeclined = nameof(LeaveFeedbackDeclined);

        public const string StartedBookViewingFromFeedbackConfirmed = nameof(StartedBookViewingFromFeedbackConfirmed);
        public const string NavigateToOffersFromFeedbackConfirmed = nameof(NavigateToOffersFromFeedbackConfirmed);
        public const string NavigateToPropertyDetailsFromFeedbackConfirmed = nameof(NavigateToPropertyDetailsFromFeedbackConfirmed);
        
        /// <summary>
        /// String is the System.String type that the string keyword aliases, so this constant has
        /// the same type as its neighbours. The using System directive at the top is what lets the
        /// capitalised form compile here and further down.
        /// </summary>
        public const String ConversationChosen = nameof(ConversationChosen);

        public const string MessageSent = nameof(MessageSent);

        public const string AddressLookedUp = nameof(AddressLookedUp);

        public const string AddLawyersDetailsChosen = nameof(AddLawyersDetailsChosen);

        public const string UpdateLawyersDetailsChosen = nameof(UpdateLawyersDetailsChosen);

		public const string ExpertNegotiateToggled = nameof(ExpertNegotiateToggled);

        /// <summary>
        /// Obsolete without its error flag makes each use of this constant a compiler warning that
        /// carries the message text, not a build error. Existing callers still compile and still
        /// record the value NegotiateForMeEnabled, which is a different string from
        /// ExpertNegotiateToggled.
        /// </summary>
        [Obsolete("Please use ExpertNegotiateToggled")]
		public const string NegotiateForMeEnabled = nameof(NegotiateForMeEnabled);

        /// <summary>
        /// This field gets the same warning-only Obsolete marking as the enabled counterpart. It
        /// keeps its own value, NegotiateForMeDisabled, so data recorded under it stays separate
        /// from data recorded under ExpertNegotiateToggled.
        /// </summary>
        [Obsolete("Please use ExpertNegotiateToggled")]
		public const string NegotiateForMeDisabled = nameof(NegotiateForMeDisabled);

		public const string AcceptOfferChosen = nameof(AcceptOfferChosen);

        public const string DeclineOfferChosen = nameof(DeclineOfferChosen);

        public const string DeclineAndNegotiateChosen = nameof(DeclineAndNegotiateChosen);

        public const string WithdrawAcceptanceChosen = nameof(WithdrawAcceptanceChosen);

        public const string WithdrawCounterOfferChosen = nameof(WithdrawCounterOfferChosen);

        public const string RenegotiateOfferChosen = nameof(RenegotiateOfferChosen);

        public const string ViewOffererCommentsChosen = nameof(ViewOffererCommentsChosen);

		public const string ViewOffereeCommentsChosen = nameof(ViewOffereeCommentsChosen);

		public const string MessageOffererChosen = nameof(MessageOffererChosen);

		public const string MessageOffereeChosen = nameof(MessageOffereeChosen);

		public const string ViewNegotiationHistoryChosen = nameof(ViewNegotiationHistoryChosen);

        public const string CounterOfferSubmitted = nameof(CounterOfferSubmitted);

        public const string OfferDeclined = nameof(OfferDeclined);

        public const string OfferAccepted = nameof(OfferAccepted);

        public const string OfferAcceptanceWithdrawn = nameof(OfferAcceptanceWithdrawn);

        public const string CounterOfferWithdrawn = nameof(CounterOfferWithdrawn);

        public const string MessageOfferer = nameof(MessageOfferer);

        public const string ViewOfferCommentsChosen = nameof(ViewOfferCommentsChosen);

        public const string OfferNegotiationViewed = nameof(OfferNegotiationViewed);

        public const string RejectApplicationChosen = nameof(RejectApplicationChosen);

		public const string OfferApplicationRejected = nameof(OfferApplicationRejected);

        public const string LoginRequiredToMakeOffer = nameof(LoginRequiredToMakeOffer);

        /// <summary>
        /// Values in this run are literals ending in _WebView with underscores between words,
        /// whereas the nameof constants just above are single unbroken words. A search over
        /// recorded values written for one shape will miss the other.
        /// </summary>
        public const string ManageOfferOffersMadeWebView = "ManageOffer_OffersMade_WebView";

        public const string StartedMakeOfferPropertyListingWebView = "Started_MakeOffer_PropertyListing_WebView";

        public const string StartedMakeOfferSavedPropertiesWebView = "Started_MakeOffer_SavedProperties_WebView";

        public const string StartedMakeOfferFeedbackWebView = "Started_MakeOffer_Feedback_WebView";

        public const string StartedMakeOfferNotificationsWebView = "Started_MakeOffer_Notifications_WebView";

        public const string FinishedMakeOfferWebView = "Finished_MakeOffer_WebView";

        public const string ManageOfferFeedbackConfirmedWebView = "ManageOffer_FeedbackConfirmed_WebView";

        public const string ManageOfferTrackedPropertiesWebView = "MakeOffer_TrackedProperties_WebView";

        public const string ManageOfferPropertyListingWebView = "MakeOffer_PropertyListing_WebView";

        public const string MakeOfferViewingDetailsWebView = "MakeOffer_ViewingDetails_WebView";

        public const string ManageOfferViewingDetailsWebView = "ManageOffer_ViewingDetails_WebView";

        public const string ManageOfferNotificationsWebView = "ManageOffer_Notifications_WebView";

        public const string OfferNegotiationNotificationsWebView = "OfferNegotiation_Notifications_WebView";

        /// <summary>
        /// This field is back to nameof, so its value is the identifier itself,
        /// StartedMakeOfferFromPropertyListing. That is a different string from
        /// Started_MakeOffer_PropertyListing_WebView above, so the two are recorded separately.
        /// </summary>
        public const string StartedMakeOfferFromPropertyListing = nameof(StartedMakeOfferFromPropertyListing);

        public const string StartedMakeOfferFromSavedProperty = nameof(StartedMakeOfferFromSavedProperty);

        public const string CompletedMakeOffer = nameof(CompletedMakeOffer);

        /// <summary>
        /// Values in this group put the flow prefix first and the step second.
        /// MakeOffer_CommentsAdded is one example, and the OfferNeg_ values below follow the same
        /// two-part form.
        /// </summary>
        public const string MakeOfferAddAdditionalBuyer = "MakeOffer_AddAdditionalBuyer";

        public const string MakeOfferQuestionnaireSubmitted = "MakeOffer_QuestionnaireSubmitted";

        public const string MakeOfferCommentsAdded = "MakeOffer_CommentsAdded";

        public const string OfferNegViewBuyerQuestions = "OfferNeg_ViewBuyerQuestions";

        public const string OfferNegBuyerQuestionsUpdated = "OfferNeg_BuyerQuestionsUpdated";

        public const string OfferNegAdditionalBuyerAdded = "OfferNeg_AdditionalBuyerAdded";

        public const string OfferNegOfferWithdrawn = "OfferNeg_OfferWithdrawn";

        public const string OfferNegEditTenantDetails = "OfferNeg_EditTenantDetails";

        public const string OfferNegViewMemorandumOfSale = "OfferNeg_ViewMemorandumOfSale";

        /// <summary>
        /// These values share the Started_OfferNegotiation_ prefix and end in _WebView. The
        /// Finished_ value and the two OfferNegotiation_ values after them use the same suffix, so
        /// a suffix match on _WebView groups them with the make-offer web-view values.
        /// </summary>
        public const string StartedOfferNegotiationOffersViewWebView = "Started_OfferNegotiation_OffersView_WebView";

        public const string StartedOfferNegotiationDashboardViewWebView = "Started_OfferNegotiation_DashboardView_WebView";

        public const string StartedOfferNegotiatioNotificationsWebView = "Started_OfferNegotiation_Notifications_WebView";

        public const string FinishedOfferNegotiationWebView = "Finished_OfferNegotiation_WebView";

        public const string OfferNegotiationOffersMyPropertyWebView = "OfferNegotiation_OffersMyProperty_WebView";

        public const string OfferNegotiationPropertyDashboardWebView = "OfferNegotiation_PropertyDashboard_WebView";

        // BOOK/BOOK ANOTHER VIEWING EVENTS //
        public const string ViewingAccepted = "ViewingAccepted";
        public const string CancelViewingChosen = "CancelViewingChosen";
        public const string ViewingCancelled = "ViewingCancelled";
        public const string ViewingMarkedAsAttended = nameof(ViewingMarkedAsAttended);
        public const string ViewingMarkedAsNotAttended = nameof(ViewingMarkedAsNotAttended);
        public const string LoginRequiredToBookViewing = nameof(LoginRequiredToBookViewing);
        /// <summary>
        /// BookView_ and ManageView_ values repeat action suffixes such as CallLPE, MessageLPE and
        /// BeginReschedule. Only the prefix separates the two sets, so it must be kept when
        /// matching.
        /// </summary>
        public const string BookViewCallLPE = "BookView_CallLPE";
        public const string BookViewMessageLPE = "BookView_MessageLPE";
        public const string BookViewBeginHomeownerMessage = "BookView_BeginHomeownerMessage";
        public const string BookViewBeginReschedule = "BookView_BeginReschedule";
        public const string BookViewBeginCancel = "BookView_BeginCancel";
        public const string BookViewViewingRequested = "BookView_ViewingRequested";
        public const string BookViewCancelReasonEntered = "BookView_CancelReasonEntered";
        public const string ManageViewBeginBookAnotherViewing = "ManageView_BeginBookAnotherViewing";
        public const string ManageViewBeginHomeownerMessage = "ManageView_BeginHomeownerMessage";
        public const string ManageViewBeginReschedule = "ManageView_BeginReschedule";
        public const string ManageViewCancelReasonEntered = "ManageView_CancelReasonEntered";
        public const string ManageViewCallLPE = "ManageView_CallLPE";
        public const string ManageViewMessageLPE = "ManageView_MessageLPE";

        // SEARCH//PROPERTY SEARCH EVENTS //
		public const string PropertySearchPerformed = "PropertySearchPerformed";
        public const string ViewedPropetyPhotoGallery = nameof(ViewedPropetyPhotoGallery);
        public const string UsedGeoLocation = "UsedGeoLocation";
		public const string PropSearch = "PropSearch";
		public const string SearchResultsSorted = "SearchResultsSorted";
        public const string SearchResultsOpenFilters = "SearchResults_OpenFilters";
        public const string SearchResultsSortByHighestPrice = "SearchResults_SortByHighestPrice";
        public const string SearchResultsSortByLowestPrice = "SearchResults_SortByLowestPrice";
        public const string SearchResultsSortyByMostRecent= "SearchResults_SortyByMostRecent";
        public const string SearchResultsOpenPropertyListing = "SearchResults_OpenPropertyListing";
        /// <summary>
        /// The recorded value carries a _ButtonTapped suffix that the field name lacks. Anything
        /// matching on the value must use SearchSurveyTaken_ButtonTapped.
        /// </summary>
        public const string SearchSurveyTaken = "SearchSurveyTaken_ButtonTapped";
        public const string SearchResultReSearchHappened = "SearchResult_ReSearchHappened";
        /// <summary>
        /// This value differs from the one above only by the trailing _EmptyAgain. A prefix match
        /// on SearchResult_ReSearchHappened therefore catches both.
        /// </summary>
        public const string SearchResultReSearchHappenedEmptyAgain = "SearchResult_ReSearchHappened_EmptyAgain";
        public const string SearchResultEmptySearch = "SearchResult_EmptySearch";

        // PROPERTY DETAILS EVENT //
        public const string ViewedPropertyExtras = "ViewedPropertyExtras";
		public const string ViewedPropertyStreetView = "ViewedPropertyStreetView";
		public const string ViewedPropertyMap = "ViewedPropertyMap";
		public const string ViewedPropertyEPC = "ViewedPropertyEPC";
		public const string Viewed3DTour = "Viewed3DTour";
        public const string PropertyTracked = "PropertyTracked";
        public const string PropertyTrackRemoved = "PropertyTrackRemoved";

        // BOOK A VIEWING EVENTS //
        public const string StartedBookViewingFromPropertyListingWebView = "Start_BookViewing_PropertyListing_WebView";
        public const string StartedBookViewingFromPropertyListing = nameof(StartedBookViewingFromPropertyListing);
        public const string StartedBookViewingFromViewingDetails = nameof(StartedBookViewingFromViewingDetails);

        public const string CompletedBookViewingFromPropertyListing = nameof(CompletedBookViewingFromPropertyListing);
        public const string CompletedRegisteringDuringBookViewing = nameof(CompletedRegisteringDuringBookViewing);

        public const string ViewedTenancyInfo = nameof(ViewedTenancyInfo);

        public const string SharedPropertyUrl = nameof(SharedPropertyUrl);

        /// <summary>
        /// NotedInterest and WithdrawnNotedInterest are single-word nameof values. The PropDetails_
        /// literals that follow use the underscored form, so the two styles sit side by side here.
        /// </summary>
        public const string NotedInterest = nameof(NotedInterest);
        public const string WithdrawnNotedInterest = nameof(WithdrawnNotedInterest);
        public const string PropDetailsAddNoteOfInterest = "PropDetails_AddNoteOfInterest";
        public const string PropDetailsViewReserveTheProperty = "PropDetails_ViewReserveTheProperty";
        public const string PropertyDetailsWithdrawnRedirectToSearch = "PropDetails_WithdrawnRedirectToSearch";

        /// <summary>
        /// These four use nameof, so each records its exact identifier, such as
        /// LoadPropertyPreactiveModel.
        /// </summary>
        public const string LoadPropertyPreactiveModel = nameof(LoadPropertyPreactiveModel);
        public const string PropertyCustomerDetailsConfirmation = nameof(PropertyCustomerDetailsConfirmation);
        public const string PropertyComplianceRecordExists = nameof(PropertyComplianceRecordExists);
        public const string PropertyRequiresPreActiveConfirmation = nameof(PropertyRequiresPreActiveConfirmation);

        // SAVED PROPERTIES EVENTS //
        public const string SavedPropertiesNoteOfInterestWithdrawn = "SavedProperties_NoteOfInterestWithdrawn";
        public const string SavedPropertiesPropertyRemoved = "SavedProperties_PropertyRemoved";
        public const string SavedPropertiesBookViewingFromInterestNoted = "SavedProperties_BookViewingFromInterestNoted";
        public const string SavedPropertiesPropertyAdvertOpened = "SavedProperties_PropertyAdvertOpened";
        /// <summary>
        /// The value's word order differs from the identifier and ends
        /// NoPropertiesSearchProperties. Match on the literal, not on the field name.
        /// </summary>
        public const string SavedPropertiesNoPropertiesPropertySearch = "SavedProperties_NoPropertiesSearchProperties";

        // Failure Events //
        public const String FailedToRegisterIOSRemoteNotifications = nameof(FailedToRegisterIOSRemoteNotifications);

        // Actioning Errors //
        public const string CouldNotActionOfferNotification = nameof(CouldNotActionOfferNotification);
        public const string CouldNotActionValuationReportNotification = nameof(CouldNotActionValuationReportNotification);

        // FEEDBACK TO SELLER EVENTS //
        public const string LeaveFeedbackCommentsEntered = "LeaveFeedback_CommentsEntered";
        public const string LeaveFeedbackBeginLeaveFeedback = "LeaveFeedback_BeginLeaveFeedback";
        public const string LeaveFeedbackCompleteLeaveFeedback = "LeaveFeedback_CompleteLeaveFeedback";
        public const string LeaveFeedbackViewPropertyListing = "LeaveFeedback_ViewPropertyListing";
        public const string LeaveFeedbackBeginArrangeViewing = "LeaveFeedback_BeginArrangeViewing";
        public const string LeaveFeedbackBeginMakeOffer = "LeaveFeedback_BeginMakeOffer";
        public const string ViewFeedbackMessage = "ViewFeedback_Message";
        public const string ViewFeedbackMessageHomeownerOrLPE = "ViewFeedback_MessageHomeownerOrLPE";

        //VALUATION REPORT
        public const string TopTipsLinkClicked = nameof(TopTipsLinkClicked);
        public const string ViewedValuationReport = nameof(ViewedValuationReport);
        /// <summary>
        /// This section also mixes prefixes, BookVal_ and Val_. The last two values differ only by
        /// the WebView suffix, which keeps the web-view variant separable.
        /// </summary>
        public const string BookValTapTellMeMoreWebView = "BookVal_Tap_TellMeMoreWebView";
        public const string ValChoosePropertyStartedManualAddressFromAddressLookup = "Val_ChooseProperty_StartedManualAddressFromAddressLookup";
        public const string ValHomeBookValuation = "Val_Home_BookValuation";
        public const string ValHomeBookValuationWebView = "Val_Home_BookValuationWebView";

        //HOME
        public const string HomeOpenPropertySearch = "Home_OpenPropertySearch";
        public const string HomeTapLogInSignUp = "Home_TapLogInSignUp";
        public const string HomeTapPropertySelectionPicker = "Home_Tap_PropertySelection_Picker";
        public const string HomeTapHowDoesItWork = "Home_Tap_HowDoesItWork";
        /// <summary>
        /// The value is shortened to Home_Tap_HowToBoost and does not contain the word Appeal that
        /// the identifier has.
        /// </summary>
        public const string HomeTapHowToBoostAppeal = "Home_Tap_HowToBoost";
        public const string HomeTapMortgageService = "Home_Tap_MortgageService";
        public const string HomeOpenHeaderAppointment = "Home_OpenHeaderAppointment";
        public const string HomeSurveyOpenend = "Home_SurveyOpened";
        public const string HomeSurveyDismissed = "Home_SurveyDismissed";
        /// <summary>
        /// These four values share the _PropertiesForYou suffix. The first pair differs by whether
        /// a search was performed, and the second pair by whether properties were found.
        /// </summary>
        public const string HomeSearchNotPerformedPropertiesForYou = "Home_SearchNotPerformed_PropertiesForYou";
        public const string HomeSearchPerformedPropertiesForYou = "Home_SearchPerformed_PropertiesForYou";
        public const string HomeNoPropertiesPropertiesForYou = "Home_NoProperties_PropertiesForYou";
        public const string HomePropertiesFoundPropertiesForYou = "Home_PropertiesFound_PropertiesForYou";

        //INSTRUCT US 
        public const string InstructAfterValuation = "InstructAfterValuation";
        public const string YourPropertyCallLPE = "YourProperty_CallLPE";
        public const string YourPropertyMessageLPE = "YourProperty_MessageLPE";
        public const string YourPropertyInstructUs = "YourProperty_InstructUs";
        public const string YourPropertyOrderConfirmation = "YourProperty_OrderConfirmation";

        /// <summary>
        /// These error, tracking-toggle, session and cache constants use nameof and sit without a
        /// section heading. Each records its identifier unchanged, for example TimeoutError.
        /// </summary>
        public const string UnexpectedError = nameof(UnexpectedError);
        public const string TimeoutError = nameof(TimeoutError);
        public const string OfflineError = nameof(OfflineError);

        public const string EventTrackingDisabled = nameof(EventTrackingDisabled);
        public const string EventTrackingEnabled = nameof(EventTrackingEnabled);

        public const string HeaderSessionExpiryUpdated = nameof(HeaderSessionExpiryUpdated);
        public const string AuthenticationIssueDetected = nameof(AuthenticationIssueDetected);

        public const string DeveloperTest = nameof(DeveloperTest);

        public const string BlobCacheError = nameof(BlobCacheError);

        //SELLERS HOME
        public const string PerformanceReportEntered = nameof(PerformanceReportEntered);
        public const string PerformanceReportEnteredAsHomepage = nameof(PerformanceReportEnteredAsHomepage);
        public const string PerformanceReportViewAwaitingViewings = "PerformanceReport_ViewAwaitingViewings";
        public const string PerformanceReportViewNewOffers = "PerformanceReport_ViewNewOffers";
        public const string PerformanceReportViewFeedback = "PerformanceReport_ViewFeedback";
        public const string PerformanceReportViewAdvertPerformance = "PerformanceReport_ViewAdvertPerformance";
        public const string MyPropertyViewAdvert = "MyProperty_ViewAdvert";
        public const string MyPropertyChangePriceStarted = "MyProperty_ChangePriceStarted";
        public const string MyPropertiesStartBookVal = "MyProperties_StartBookVal";
        public const string MyPropertyCallLpp = "MyProperty_CallLpp";
        public const string MyPropertyMessageLpp = "MyProperty_MessageLpp";
        public const string MyPropertyViewPerformanceReport = "MyProperty_ViewPerformanceReport";

        //Long load
        public const string SlowCoreInitialize = nameof(SlowCoreInitialize);
        public const string GetLongResponseTime = nameof(GetLongResponseTime);

        //DIARY
        public const string DiaryEnteredNewAvailability = nameof(DiaryEnteredNewAvailability);
        public const string DiaryEnteredEditAvailability = nameof(DiaryEnteredEditAvailability);
        public const string DiaryEnteredMyAvailability = nameof(DiaryEnteredMyAvailability);
        public const string DiaryCreatedAvailability = nameof(DiaryCreatedAvailability);
        public const string DiaryAmendedAvailability = nameof(DiaryAmendedAvailability);
        public const string DiaryEnteredDeleteAvailability = nameof(DiaryEnteredDeleteAvailability);
        public const string DiaryDeletedAvailability = nameof(DiaryDeletedAvailability);
        public const string ConflictDiaryDeletedAvailability = nameof(ConflictDiaryDeletedAvailability);
        public const string DiaryCreationConflict = nameof(DiaryCreationConflict);
        public const string DiaryAvailabilityPromptDisplayed = nameof(DiaryAvailabilityPromptDisplayed);
        public const string DiaryAvailabilityPromptDismissed = nameof(DiaryAvailabilityPromptDismissed);

        //Availability
        public const string AvailabilityNewAvailability = nameof(AvailabilityNewAvailability);
        public const string AvailabilityEditAvailability = nameof(AvailabilityEditAvailability);
        public const string AvailabilityEnterConflicts = nameof(AvailabilityEnterConflicts);
        public const string AvailabilityEnteredConflicts = nameof(AvailabilityEnteredConflicts);
        /// <summary>
        /// Unlike the nameof values above, this one is a literal, AvailabilityCallOtherLpp. It has
        /// no underscore and contains the word Other, which the identifier lacks.
        /// </summary>
        public const string AvailabilityCallLpp = "AvailabilityCallOtherLpp";


        // Registration Events
        public const string RegLoginStartedRegistering = "Reg_Login_StartedRegistering";
        public const string RegPersonalDetailsClickedTermsOfUse = "Reg_PersonalDetails_ClickedTermsOfUse";
        public const string RegPersonalDetailsClickedPrivacyPolicy = "Reg_PersonalDetails_ClickedPrivacyPolicy";
        public const string RegPersonalDetailsCreatePassword = "Reg_PersonalDetails_CreatePassword";
        public const string RegCreatePasswordGoToAddAddress = "Reg_CreatePassword_GoToAddAddress";
        public const string RegAddAddressStartedAddressLookUp = "Reg_AddAddress_StartedAddressLookUp";
        public const string RegAddAddressStartedManualAddress = "Reg_AddAddress_StartedManualAddress";
        public const string RegManualAddressConfirmedAddress = "Reg_ManualAddress_ConfirmedAddress";
        public const string RegPersonalDetailsDontWantMarketingEmails = "Reg_PersonalDetails_DontWantMarketingEmails";
        public const string RegRegistrationCompleted = "Reg_RegistrationCompleted";

        // Home report screen

        public const string ReportCallLpe = "Report_Call_Lpe";
        /// <summary>
        /// This value separates every word with an underscore, Report_Open_Message_Thread_With_Lpe,
        /// unlike the other Report_ values.
        /// </summary>
        public const string ReportOpenMessageThredWithLpe = "Report_Open_Message_Thread_With_Lpe";
        public const string ReportInstructUs = "Report_InstructUs";
        public const string ReportViewedNextSteps = "Report_ViewedNextSteps";    
        public const string ReportCallLPEFromNextSteps = "Report_CallLPEFromNextSteps";
        public const string ReportMessageLPEFromNextSteps = "Report_MessageLPEFromNextSteps";
        public const string ReportInstructfromNextSteps = "Report_InstructfromNextSteps";

        //MY ACCOUNT
        public const string AccountChangePasswordClicked = "MyAccount_StartedPasswordChange";
        public const string AccountClickedTermsOfUse = "MyAccount_ClickedTermsOfUse";
        public const string AccountClickedPrivacyPolicy = "MyAccount_ClickedPrivacyPolicy";
        public const string MyAccountBeginEditPersonalDetails = "MyAccount_BeginEditPersonalDetails";
        public const string MyAccountSavedPersonalDetails = "MyAccount_SavedPersonalDetails";

        /// <summary>
        /// These deletion values use nameof, so they record the Account prefix, unlike the
        /// MyAccount_ literals just above.
        /// </summary>
        public const string AccountRequestAccountDeletion = nameof(AccountRequestAccountDeletion);
        public const string AccountStartedDeletionProcess = nameof(AccountStartedDeletionProcess);
        public const string AccountFailedDeletionProcess = nameof(AccountFailedDeletionProcess);

        /// <summary>
        /// nameof on an identifier that already contains an underscore yields Privacy_Entered. The
        /// result has the same Area_Action shape as the literal values without writing a literal.
        /// </summary>
        public const string Privacy_Entered = nameof(Privacy_Entered);
        public const string Privacy_Saved = nameof(Privacy_Saved);
        public const string Privacy_CouldNotSave = nameof(Privacy_CouldNotSave);

        // Contact Us
        public const string ContactPSSCall = "Contact_PSSCall";
        public const string ContactSalesCall = "Contact_SalesCall";
        public const string ContactLettingsCall = "Contact_LettingsCall";
        public const string ContactSubmitCallBackRequest = "Contact_SubmitCallBackRequest";
        public const string ContactNavigateToPropertySearch = "Contact_NavigateTo_PropertySearch";

        // About
        public const string AboutLeaveAppFeedback = "About_LeaveAppFeedback";
        public const string AboutVisitWebsite = "About_VisitWebsite";
        public const string AboutViewPrivacyPolicy = "About_ViewPrivacyPolicy";

        //DEEP LINKING
        public const string HandledDeepLink = nameof(HandledDeepLink);
        public const string HandledWebLink = nameof(HandledWebLink);
        public const string NavigatingFromDeepLinkToAppUrl = nameof(NavigatingFromDeepLinkToAppUrl);

        //APPOINTMENT LIST
        public const String AppointmentsList_OpenRequestedVal = "AptList_OpenRequestedVal";
        public const String AppointmentsList_OpenRequestedViewing = "AptList_OpenRequestedViewing";
        public const String AppointmentsList_OpenHistoricalVal = "AptList_OpenHistoricalVal";
        public const String AppointmentsList_OpenHistoricalViewing = "AptList_OpenHistoricalViewing";
        public const String AppointmentsList_OpenUpcomingVal = "AptList_OpenUpcomingVal";
        public const String AppointmentsList_OpenUpcomingViewing = "AptList_OpenUpcomingViewing";


        //APPOINTMENT DETAIL
        public const String AppointmentsDetail_NavigateToProperty = "AptDetail_NavigateToPropertyAdvert";
        public const String AppointmentsDetail_AddToCaledar = "AptDetail_AddToCalendar";
        public const String AppointmentsDetail_MessageOtherParty = "AptDetail_MessageOtherParty";
        public const String AppointmentsDetail_CallOtherParty = "AptDetail_CallOtherParty";
        public const String AppointmentsDetail_RescheduleConfirmedViewing = "AptDetail_RescheduleConfirmedViewing";
        public const String AppointmentsDetail_RescheduleRequestedViewing = "AptDetail_RescheduleRequestedViewing";
        public const String AppointmentsDetail_RescheduleConfirmedVal = "AptDetail_RescheduleConfirmedVal";
        public const String AppointmentsDetail_RescheduleRequestedVal = "AptDetail_RescheduleRequestedVal";
        public const String AppointmentsDetail_CancelConfirmedViewing = "AptDetail_CancelConfirmedViewing";
        public const String AppointmentsDetail_CancelConfirmedVal = "AptDetail_CancelConfirmedVal";
        public const String AppointmentsDetail_CancelRequestedViewing = "AptDetail_CancelRequestedViewing";
        public const String AppointmentsDetail_CancelRequestedVal = "AptDetail_CancelRequestedVal";
        public const String AppointmentsDetail_AcceptRequestedViewing = "AptDetail_AcceptRequestedViewing";
        public const String AppointmentsDetail_AcceptRequestedVal = "AptDetail_AcceptRequestedVal";
        public const String AppointmentsDetail_GetDirections = "AptDetail_GetDirections";
        public const String AppointmentsDetail_NavigateToFeedback = "AptDetail_NavigateToFeedback";
        /// <summary>
        /// This field uses nameof, so its value is AppointmentsDetail_MakeOffer_WebView rather than
        /// an AptDetail_ string. A filter on the AptDetail_ prefix will not include it.
        /// </summary>
        public const String AppointmentsDetail_MakeOffer_WebView = nameof(AppointmentsDetail_MakeOffer_WebView);
        public const String AppointmentsDetail_NewViewing = "AptDetail_NewViewing";
        public const String AppointmentsDetail_NewValuation = "AptDetail_NewValuation";
        public const String AppointmentsDetail_SalesforceManageCall = "AptDetail_SalesforceManageCall";
        public const String AppointmentsDetail_LoginRequiredToMakeViewing = "AptDetail_LoginRequiredToMakeViewing";

        //APPOINTMENT CANCEL
        public const String AppointmentsCancel_InitiateReschedule = "CancelAppt_InitiateReschedule";
        public const String AppointmentsCancel_ConfirmCancel = "CancelAppt_ConfirmCancel";
        public const String AppointmentsCancel_MessageOtherParty = "CancelAppt_MessageOtherParty";
        public const String AppointmentsCancel_CallOtherParty = "CancelAppt_CallOtherParty";

		//WEBVIEW EVENTS
		public const String ExitedWithinBounceTime = nameof(ExitedWithinBounceTime);
        public const String NavigatedWebViewToAppContent = nameof(NavigatedWebViewToAppContent);
        public const String WebViewNavigation = nameof(WebViewNavigation);
        public const String UnexpectedPbWebViewUrl = nameof(UnexpectedPbWebViewUrl);

        //Buyers Home Page
        public const String BuyersHomePage_ObtainedGeoLocation = "BuyersHP_ObtainedGeoLocation";
        public const String BuyersHomePage_DeclinedGeoLocation = "BuyersHP_DeclinedGeoLocation";
        public const String BuyersHomePage_FailedGeoLocatation = "BuyersHP_FailedGeoLocatation";
        /// <summary>
        /// The value drops the word Performed and records BuyersHP_NearestPropertySearch.
        /// </summary>
        public const String BuyersHomePage_PerformedNearestPropertySearch = "BuyersHP_NearestPropertySearch";
        public const String BuyersHomePage_PropertiesNear_MoreSearch = "BuyersHP_PropertiesNear_MoreSearch";
        public const String BuyersHomePage_PropertiesForYou_MoreSearch = "BuyersHP_PropertiesForYou_MoreSearch";
        public const String BuyersHomePage_PropertiesNear_TapProperty = "BuyersHP_PropertiesNear_TapProperty";

        //Onboarding
        public const String Onboarding_SelectedBuyer = nameof(Onboarding_SelectedBuyer);
        public const String Onboarding_SelectedSeller = nameof(Onboarding_SelectedSeller);
        public const String Onboarding_SelectedRenter = nameof(Onboarding_SelectedRenter);
        public const String Onboarding_SelectedExplorer = nameof(Onboarding_SelectedExplorer);
        public const String Onboarding_SelectedClose = nameof(Onboarding_SelectedClose);
        public const String Onboarding_SelectedLogin = nameof(Onboarding_SelectedLogin);

        /// <summary>
        /// These sit after the onboarding group without their own heading. nameof gives values such
        /// as PropertyList_ListLoaded.
        /// </summary>
        public const String PropertyList_ListLoaded = nameof(PropertyList_ListLoaded);
        public const String PropertyList_PublishedPropertySelected = nameof(PropertyList_PublishedPropertySelected);
        public const String PropertyList_PreactivePropertySelected = nameof(PropertyList_PreactivePropertySelected);
        public const String PropertyList_AdvertReadyToPublished = nameof(PropertyList_AdvertReadyToPublished);
    }
}
