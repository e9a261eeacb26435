/*
 * Shows the details of one feedback item: it copies the comments from FeedbackItem, then fetches a
 * lookup of score titles and, for each of the presentation, suitability and price ratings, sets
 * its title and score if the rating value is a key in that lookup. FeedbackItem must be assigned
 * before Initialize runs; if it is null, nothing is loaded.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    using Services.Common.Enums;
    using Services.Feedback.Services.Interfaces;
    using Shared;
    using Services.Feedback.Models.Response;

    public class FeedbackItemDetailsViewModel : NativeBaseViewModel
    {
        private readonly IFeedbackDetailService _feedbackDetailService;

        public FeedbackMyPropertyItemViewModel FeedbackItem { get; set; }

        public string Comments { get; set; }

        public bool IsCommentAvailable { get; set; }

        public string PresentationScoreTitle { get; set; }

        public int PresentationScore { get; set; }

        public string SuitabilityScoreTitle { get; set; }

        public int SuitabilityScore { get; set; }

        public string PriceScoreTitle { get; set; }

        public int PriceScore { get; set; }

        public FeedbackItemDetailsViewModel(IFeedbackDetailService feedbackDetailService)
        {
            _feedbackDetailService = feedbackDetailService;
            PageTitle = "Feedback";
        }

        public override async Task Initialize()
        {
            // Returns without touching the loading state when no item was supplied.
            if(FeedbackItem == null)
                return;

            Comments = FeedbackItem.FeedbackResponse.Comments;
            // Lets the view hide the comments area when the comments are null or empty.
            IsCommentAvailable = !string.IsNullOrEmpty(FeedbackItem.FeedbackResponse.Comments);

            await GetFeedbackDetails();
        }

        private async Task GetFeedbackDetails()
        {
            try
            {
                var feedbackDetailsResult = await _feedbackDetailService.GetFeedbackDetails();
                // Returns early only when the result is null, or when it has no content and the
                // status is unsuccessful. A failure is logged but no alert is shown.
                if (feedbackDetailsResult == null || (feedbackDetailsResult.Content == null && !feedbackDetailsResult.IsSuccessStatusCode))
                {
                    if(feedbackDetailsResult?.Error != null)
                    {
                        _eventTrackerService.TrackException(feedbackDetailsResult.Error, EventAreaTypes.Feedback,
                            "FeedbackMyPropertyViewModel.Initialize", "Response", AppGlobals.ToDictionary(true));
                    }
                    return;
                }

                UpdateFeedbackStats(feedbackDetailsResult.Content);
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, EventAreaTypes.Feedback, "FeedbackDetailsViewModel.Initialize", null, AppGlobals.ToDictionary(true));
            }
            finally
            {
                // Runs on every path, including the early return, so the busy flag and loading
                // dialog are always cleared.
                IsBusy = false;
                _messageDialog.HideLoadingDialog();
            }
        }

        /// <summary>
        /// Each rating value is used as a key into ScoreTitles: a presentation rating of 4 with key
        /// 4 present sets the title from the lookup and the score to 4. If a key is absent, that
        /// title and score keep their defaults (null and 0). Nothing changes when ScoreTitles is
        /// null.
        /// </summary>
        private void UpdateFeedbackStats(FeedbackDetailsResponse feedbackDetails)
        {
            if (feedbackDetails.ScoreTitles != null)
            {
                if (feedbackDetails.ScoreTitles.ContainsKey(FeedbackItem.FeedbackResponse.PresentationRating.Value))
                {
                    PresentationScoreTitle = feedbackDetails.ScoreTitles[FeedbackItem.FeedbackResponse.PresentationRating.Value];
                    PresentationScore = FeedbackItem.FeedbackResponse.PresentationRating.Value;
                }
                if (feedbackDetails.ScoreTitles.ContainsKey(FeedbackItem.FeedbackResponse.SuitabilityRating.Value))
                {
                    SuitabilityScoreTitle = feedbackDetails.ScoreTitles[FeedbackItem.FeedbackResponse.SuitabilityRating.Value];
                    SuitabilityScore = FeedbackItem.FeedbackResponse.SuitabilityRating.Value;
                }
                if (feedbackDetails.ScoreTitles.ContainsKey(FeedbackItem.FeedbackResponse.PriceRating.Value))
                {
                    PriceScoreTitle = feedbackDetails.ScoreTitles[FeedbackItem.FeedbackResponse.PriceRating.Value];
                    PriceScore = FeedbackItem.FeedbackResponse.PriceRating.Value;
                }
            }
        }
    }
}
