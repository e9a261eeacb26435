/*
 * Loads descriptive text for the user's average presentation, suitability and price ratings and
 * exposes each category as a bindable title, score and description. Initialize calls the detail
 * service. UpdateDisplayValues then uses the three averages from FeedbackSummary as keys into the
 * response's description and title lookups. FeedbackSummary must already be set when the response
 * arrives, or nothing is shown. Failures are only tracked and leave the values empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class FeedbackDetailsViewModel : NativeBaseViewModel
    {
        private readonly IFeedbackDetailService _feedbackDetailService;
        private string _presentationScoreTitle;
        private int _presentationScore;
        private string _presentationScoreDescription;
        private string _suitabilityScoreTitle;
        private int _suitabilityScore;
        private string _suitabilityScoreDescription;
        private string _priceScoreTitle;
        private int _priceScore;
        private string _priceScoreDescription;

        /// <summary>
        /// Created once in the constructor, so the view binds to a single command instance.
        /// </summary>
        public MvxAsyncCommand ShowTopTipsCommand { get; private set; }

        public FeedbackDetailsViewModel(IFeedbackDetailService feedbackDetailService)
        {
            PageTitle = "Feedback details";
            _feedbackDetailService = feedbackDetailService;
            ShowTopTipsCommand = new MvxAsyncCommand(ShowTopTips);
        }

        public override async Task Initialize()
        {
            try
            {
                var response = await _feedbackDetailService.GetFeedbackDetails();

                // Counts as failure only when the response is null, or when it has no content and
                // an unsuccessful status. Tracking is called only when the response carries an
                // Error.
                if (response == null || (response.Content == null && !response.IsSuccessStatusCode))
                {
                    if (response?.Error != null)
                    {
                        _eventTrackerService.TrackException(response.Error, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackMyPropertyViewModel) + "." + nameof(ExceptionTrackingTitles.Initialize),
                            "Response",
                            AppGlobals.ToDictionary());
                    }

                    return;
                }
                
                UpdateDisplayValues(response.Content);
            }
            catch (System.Exception e)
            {
                _eventTrackerService.TrackException(e, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackDetailsViewModel) + "." + nameof(Initialize),
                    null, AppGlobals.ToDictionary());
            }
            finally
            {
                // Runs on every path, clearing the busy flag and hiding the loading dialog after
                // success, failure or exception.
                IsBusy = false;
                _messageDialog.HideLoadingDialog();
            }
        }
        
        /// <summary>
        /// For each category that has a description for its average rating, the title is cleared,
        /// the score set and the description copied. The shared ScoreTitles lookup then supplies
        /// titles keyed by rating. For example, an average presentation rating of 4 takes
        /// PresentationDetails[4] as its description and ScoreTitles[4] as its title; if
        /// ScoreTitles has no 4, the title stays empty.
        /// </summary>
        private void UpdateDisplayValues(FeedbackDetailsResponse feedbackDetails)
        {
            // Without the summary there are no ratings to use as lookup keys.
            if (FeedbackSummary == null)
            {
                return;
            }
            
            if (feedbackDetails.PresentationDetails != null &&
                feedbackDetails.PresentationDetails.ContainsKey(FeedbackSummary.AveragePresentationRating))
            {
                PresentationScoreTitle = "";
                PresentationScore = FeedbackSummary.AveragePresentationRating;
                PresentationScoreDescription = feedbackDetails.PresentationDetails[FeedbackSummary.AveragePresentationRating];
            }

            if (feedbackDetails.SuitabilityDetails != null &&
                feedbackDetails.SuitabilityDetails.ContainsKey(FeedbackSummary.AverageSuitabilityRating))
            {
                SuitabilityScoreTitle = "";
                SuitabilityScore = FeedbackSummary.AverageSuitabilityRating;
                SuitabilityScoreDescription = feedbackDetails.SuitabilityDetails[FeedbackSummary.AverageSuitabilityRating];
            }

            if (feedbackDetails.PriceDetails != null && feedbackDetails.PriceDetails.ContainsKey(FeedbackSummary.AveragePriceRating))
            {
                PriceScoreTitle = "";
                PriceScore = FeedbackSummary.AveragePriceRating;
                PriceScoreDescription = feedbackDetails.PriceDetails[FeedbackSummary.AveragePriceRating];
            }

            // Titles are applied even when the matching description lookup lacked the rating. In
            // that case the score and description keep their previous values.
            if (feedbackDetails.ScoreTitles != null && feedbackDetails.ScoreTitles.ContainsKey(FeedbackSummary.AveragePresentationRating))
            {
                PresentationScoreTitle = feedbackDetails.ScoreTitles[FeedbackSummary.AveragePresentationRating];
            }

            if (feedbackDetails.ScoreTitles != null && feedbackDetails.ScoreTitles.ContainsKey(FeedbackSummary.AverageSuitabilityRating))
            {
                SuitabilityScoreTitle = feedbackDetails.ScoreTitles[FeedbackSummary.AverageSuitabilityRating];
            }

            if (feedbackDetails.ScoreTitles != null && feedbackDetails.ScoreTitles.ContainsKey(FeedbackSummary.AveragePriceRating))
            {
                PriceScoreTitle = feedbackDetails.ScoreTitles[FeedbackSummary.AveragePriceRating];
            }
        }
        
        private async Task ShowTopTips()
        {
            // Opens the website's top tips page in the in-app web view. The click is tracked only
            // after the awaited navigation returns.
            var parameters = new Dictionary<string, object> { {nameof(NativeWebViewModel.Url), _urlProvider.WebsiteTopTips} };
            await _navigationService.Navigate<NativeWebViewModel>(parameters);
            _eventTrackerService.TrackEvent("TopTipsLinkClicked");
        }

        /// <summary>
        /// Set from outside before details load, it supplies the average ratings used as lookup
        /// keys.
        /// </summary>
        public FeedbackSummaryResponseModel FeedbackSummary { get; set; }
        
        /// <summary>
        /// Bound display values, each set through the base view model's RaiseAndUpdate.
        /// </summary>
        public string PresentationScoreTitle
        {
            get => _presentationScoreTitle;
            set => RaiseAndUpdate(ref _presentationScoreTitle, value);
        }

        public int PresentationScore
        {
            get => _presentationScore;
            set => RaiseAndUpdate(ref _presentationScore, value);
        }

        public string PresentationScoreDescription
        {
            get => _presentationScoreDescription;
            set => RaiseAndUpdate(ref _presentationScoreDescription, value);
        }

        public string SuitabilityScoreTitle
        {
            get => _suitabilityScoreTitle;
            set => RaiseAndUpdate(ref _suitabilityScoreTitle, value);
        }

        public int SuitabilityScore
        {
            get => _suitabilityScore;
            set => RaiseAndUpdate(ref _suitabilityScore, value);
        }

        public string SuitabilityScoreDescription
        {
            get => _suitabilityScoreDescription;
            set => RaiseAndUpdate(ref _suitabilityScoreDescription, value);
        }

        public string PriceScoreTitle
        {
            get => _priceScoreTitle;
            set => RaiseAndUpdate(ref _priceScoreTitle, value);
        }

        public int PriceScore
        {
            get => _priceScore;
            set => RaiseAndUpdate(ref _priceScore, value);
        }

        public string PriceScoreDescription
        {
            get => _priceScoreDescription;
            set => RaiseAndUpdate(ref _priceScoreDescription, value);
        }
    }
}
