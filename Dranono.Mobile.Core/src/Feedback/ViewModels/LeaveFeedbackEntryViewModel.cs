/*
 * Collects ratings and a comment for one viewing's feedback record and submits them.
 * FeedbackResponse has to be set before Initialize, which fills the property card from it.
 * Entering a comment enables CanContinue. LeaveFeedback builds the request from the ratings and
 * comment, sends it, and on success publishes a refresh message and shows a snackbar. It then
 * opens the confirmation page when all three ratings are at least 3, or otherwise goes back one
 * view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Feedback.Models.Request;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class LeaveFeedbackEntryViewModel : NativeBaseViewModel
    {
        private readonly IFeedbackService _feedbackService;

        /// <summary>
        /// Lowest value that each of the three ratings must reach for the submission to count as
        /// positive.
        /// </summary>
        private const int PositiveRatingThreshold = 3;
        /// <summary>
        /// Longest comment kept; the Comments setter cuts anything longer.
        /// </summary>
        private const int MaxCommentLength = 1000;

        public LeaveFeedbackEntryViewModel(IFeedbackService feedbackService)
        {
            _feedbackService = feedbackService;
            PageTitle = "Leave feedback";
        }

        #region Commands

        public IMvxAsyncCommand LeaveFeedbackCommand => new MvxAsyncCommand(LeaveFeedback);

        #endregion
        
        #region Properties

        /// <summary>
        /// The feedback record being answered. It supplies the property card and the feedback,
        /// booking and user ids for the request, and it is passed on to the confirmation page.
        /// </summary>
        public FeedbackResponseModel FeedbackResponse { get; set; }
        
        private string _propertyImageUrl;
        public string PropertyImageUrl
        {
            get => _propertyImageUrl;
            set => RaiseAndUpdate(ref _propertyImageUrl, value);
        }

        private string _address;
        public string Address
        {
            get => _address;
            set => RaiseAndUpdate(ref _address, value);
        }

        private int _presentationRating;
        public int PresentationRating
        {
            get => _presentationRating;
            set => RaiseAndUpdate(ref _presentationRating, value);
        }

        private int _suitabilityRating;
        public int SuitabilityRating
        {
            get => _suitabilityRating;
            set => RaiseAndUpdate(ref _suitabilityRating, value);
        }

        private string _comments = string.Empty;

        /// <summary>
        /// Text over 1000 characters is cut to its first 1000, so pasting 1200 characters keeps
        /// 1000. Every set also recomputes CanContinue.
        /// </summary>
        public string Comments
        {
            get => _comments;

            set
            {
                var comments = value;
                if(comments.Length > MaxCommentLength)
                {
                    comments = comments.Substring(0, MaxCommentLength);
                }

                RaiseAndUpdate(ref _comments, comments);

                EnableContinueIfAllowed();
            }
        }

        private int _priceRating;
        public int PriceRating
        {
            get => _priceRating;
            set => RaiseAndUpdate(ref _priceRating, value);
        }

        private bool _canContinue;

        public bool CanContinue
        {
            get => _canContinue;
            set => RaiseAndUpdate(ref _canContinue, value);
        }

        #endregion

        #region override methods

        /// <summary>
        /// Fills the property card when the record has a property; without a record or a property
        /// the card stays empty.
        /// </summary>
        public async override Task Initialize()
        {
            if (FeedbackResponse == null)
            {
                return;
            }

            // set property card details
            if (FeedbackResponse.Property != null)
            {
                var property = FeedbackResponse.Property;
                PropertyImageUrl = property.ImageUrl;
                Address = $"{property.Address.Line1} {property.Address.Line2}, {property.Address.Town}, {property.Address.Postcode}";
            }

            await Task.FromResult(true);
        }

        #endregion
        
        #region Commands action methods

        /// <summary>
        /// Sends the feedback only when a comment has been entered and the record and its user are
        /// present; otherwise it returns without a message. Ratings left untouched are sent as 0.
        /// </summary>
        private async Task LeaveFeedback()
        {
            if(!CanContinue || FeedbackResponse == null || FeedbackResponse.User == null)
            {
                return;
            }

            var feedbackRequest = new FeedbackRequestModel
            {
                FeedbackId = FeedbackResponse.Id,
                Comments = Comments,
                Presentation = PresentationRating,
                Suitability = SuitabilityRating,
                Price = PriceRating,
                UserId = FeedbackResponse.User.UserId,
                BookingId = FeedbackResponse.BookingId
            };

            try
            {
                if(!string.IsNullOrWhiteSpace(Comments))
                {
                    _eventTrackerService.TrackEvent("LeaveFeedback_CommentsEntered");
                }
                var response = await this.ExecuteWithLoadingIndicator(_feedbackService.LeaveFeedback(feedbackRequest), Resource.GetString("Global_PleaseWait"));

                // A missing body counts as a failure even when the status code shows success.
                if (response?.Content == null || !response.IsSuccessStatusCode)
                {
                    _eventTrackerService.TrackException(response?.FailedException(), EventAreaTypes.FeedbackInt, "LeaveFeedbackViewModel.LeaveFeedback", "Response");
                    await _messageDialog.AlertAsync("It’s not you, it’s us. We’re working on getting this fixed. Please try again later.",
                        "Sorry! Something’s gone wrong",
                        "OK");

                    return;
                }
            }
            catch (Exception e)
            {
                // An exception is tracked and an alert is shown, so the success messages and
                // navigation below are skipped.
                _eventTrackerService.TrackException(e, EventAreaTypes.FeedbackInt, "LeaveFeedbackViewModel.LeaveFeedback");
                await _messageDialog.AlertAsync("It’s not you, it’s us. We’re working on getting this fixed. Please try again later.",
                    "Sorry! Something’s gone wrong",
                    "OK");

                return;
            }

            // Reached only after a successful response.
            _appMessagingCenter.PublishRefreshFeedbackMessage(this);
            _messageDialog.ShowSnackbar("You have left feedback for this viewing.");
            _eventTrackerService.TrackEvent("LeaveFeedback_CompleteLeaveFeedback");
            
            if (CheckRatingIsPositive())
            {
                await NavigateToFeedbackConfirmation();
            }
            else
            {
                NavigateToFeedbackList();
            }
        }

        #endregion
        
        /// <summary>
        /// Any comment of at least one character, spaces included, enables submission; the ratings
        /// are not checked.
        /// </summary>
        private void EnableContinueIfAllowed()
        {
            CanContinue = !string.IsNullOrEmpty(Comments);
        }

        /// <summary>
        /// All three ratings must reach the threshold: ratings of 3, 4 and 5 are positive, while 2,
        /// 5 and 5 are not.
        /// </summary>
        private bool CheckRatingIsPositive()
        {
            return (PresentationRating >= PositiveRatingThreshold &&
                SuitabilityRating >= PositiveRatingThreshold &&
                PriceRating >= PositiveRatingThreshold);
        }

        /// <summary>
        /// Passes the same feedback record on to the confirmation page, which is opened with the
        /// navigation stack cleared.
        /// </summary>
        private async Task NavigateToFeedbackConfirmation()
        {
            var parameters = new Dictionary<string, object>
            {
                {"FeedbackResponse", FeedbackResponse}
            };

            if (_deviceService.IsAndroid())
            {
                // Need to remove the current FeedbackItemDetailsViewModel
                // which was left in the stack when the LeaveFeedbackViewModel
                // was navigated to
                _navigationService.GoBackView(1);
            }

            await _navigationService.NavigateWithClearStack<FeedbackConfirmedViewModel>(parameters);
        }

        private void NavigateToFeedbackList()
        {
            // remove the current FeedbackItemDetails VM from the navigation stack on feedback submission
            _navigationService.GoBackView(1);
        }
    }
}
