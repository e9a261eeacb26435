/*
 * Presents one item in the list of feedback the user has given. From a FeedbackResponseModel it
 * builds the viewing summary line, the other party's id and name, a status pill and the message
 * text. Two commands act on the item. One opens the leave-feedback screen with the response. The
 * other sends a decline request and, on success, publishes a feedback refresh message. Services
 * are resolved from the IoC container at the point of use, not injected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Infrastructure.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Common.Utils.Interfaces;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Feedback.Models.Extensions;
using Dranono.Mobile.Services.Feedback.Models.Request;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.Feedback.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class FeedbackGivenItemViewModel : BaseFeedbackItemViewModel
    {
        /// <summary>
        /// FeedbackResponse is assigned before Initialise is called, so the override sees the
        /// response.
        /// </summary>
        public FeedbackGivenItemViewModel(FeedbackResponseModel feedbackResponse) : base(feedbackResponse)
        {
            FeedbackResponse = feedbackResponse;
            Initialise();
        }
        
        protected override void Initialise()
        {
            base.Initialise();
            
            // With no response, only the base setup applies and none of the texts below are set.
            if (FeedbackResponse == null)
            {
                return;
            }

            var dateFormatter = IoC.Container.Get<IDateFormatter>();
            var formattedDate = dateFormatter.ToString(FeedbackResponse.ViewingDate, DateTimeFormat.FullDayMonthTime);
            // The status, the user's full name and whether any comments exist together decide the
            // "feedback from" text.
            FeedbackFrom = FeedbackResponse.Status.ToGivenFeedbackFromText(FeedbackResponse.User?.FullName, !string.IsNullOrEmpty(FeedbackResponse.Comments));

            if (FeedbackResponse.Property != null)
            {
                // For an accompanied viewing the negotiation expert is the other party when
                // present, and otherwise the owner is used. If neither is available, OtherPartyId
                // and OtherPartyName keep their earlier values.
                if (FeedbackResponse.IsAccompaniedViewing && FeedbackResponse.Property.NegotiationExpert != null)
                {
                    OtherPartyId = FeedbackResponse.Property.NegotiationExpert.UserId;
                    OtherPartyName = FeedbackResponse.Property.NegotiationExpert.FullName;
                }
                else if (FeedbackResponse.Property.Owner != null)
                {
                    OtherPartyId = FeedbackResponse.Property.Owner.UserId;
                    OtherPartyName = FeedbackResponse.Property.Owner.FullName;
                }
            }

            // If OtherPartyName is null, C# concatenation treats it as empty, so the line ends
            // with "with ".
            ViewingDetails = "Viewing attended on " + formattedDate + " with " + OtherPartyName;

            SetStatusPill();
            
            // HasFeedback comes from the base class, and without it MessageUserText is left unset.
            if (HasFeedback)
            {
                MessageUserText = "Message " + OtherPartyName;
            }
        }

        /// <summary>
        /// PendingUserFeedback maps to a purple "Awaiting" pill, AwaitingResponse to purple "New"
        /// and UserFeedbackSent to white "Provided". Any other status gets a white "Not provided"
        /// pill.
        /// </summary>
        private void SetStatusPill()
        {
            Dranono.Mobile.Core.Common.ViewModels.StatusPillViewModelColor statusColor;
            string statusText;
            switch (FeedbackResponse.Status)
            {
                case FeedbackStatus.PendingUserFeedback:
                    statusColor = StatusPillViewModelColor.Purple;
                    statusText = "Awaiting";
                    break;
                case FeedbackStatus.AwaitingResponse:
                    statusColor = StatusPillViewModelColor.Purple;
                    statusText = "New";
                    break;
                case FeedbackStatus.UserFeedbackSent:
                    statusColor = StatusPillViewModelColor.White;
                    statusText = "Provided";
                    break;
                default:
                    statusColor = StatusPillViewModelColor.White;
                    statusText = "Not provided";
                    break;
            }

            StatusPill = new StatusPillViewModel { Color = statusColor, Text = statusText };
        }
        
        private async Task YesLeaveFeedBack()
        {
            var navService = IoC.Container.Get<INavigationService>();
            // The response is passed under the key "FeedbackResponse".
            var parameters = new Dictionary<string, object> {{ nameof(FeedbackResponse), FeedbackResponse } };
            await navService.Navigate<LeaveFeedbackViewModel>(parameters);
        }

        private bool CanSendFeedbackResponse()
        {
            return FeedbackResponse != null;
        }

        /// <summary>
        /// Sends a decline carrying this feedback's id and booking id. The snackbar is shown before
        /// the request, whatever its outcome. A black-masked loading dialog covers the call and is
        /// hidden in finally.
        /// </summary>
        private async Task LeaveFeedBackDeclined()
        {
            if (FeedbackResponse == null)
            {
                return;
            }
            var eventTrackerService = IoC.Container.Get<IEventTrackerService>();
            var messageDialog = IoC.Container.Get<IMessageDialog>();
            var appMessagingCenter = IoC.Container.Get<IAppMessagingCenter>();
            
            try
            {
                messageDialog.ShowSnackbar("You chose not to leave feedback for this viewing");
                messageDialog.ShowLoadingDialog(string.Empty, MessageDialogMaskType.Black);
                var feedbackService = IoC.Container.Get<IFeedbackService>();
                var declinedFeedbackRequest = new DeclinedFeedbackRequestModel()
                {
                    FeedbackId = FeedbackResponse.Id,
                    BookingId = FeedbackResponse.BookingId,
                    DeclinedToLeaveFeedback = true
                };
                
                // Tracked before the request is sent, so the event is recorded even if the decline
                // fails.
                TrackFeedbackAnswer(startedToLeaveFeedback: false);
                var response = await feedbackService.DeclineFeedback(declinedFeedbackRequest);
                // Because && binds tighter than ||, this reads as no response, or no content
                // together with an unsuccessful status.
                if (response == null || response.Content == null && !response.IsSuccessStatusCode)
                {
                    if (response?.Error != null)
                    {
                        eventTrackerService.TrackException(response.Error, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackGivenItemViewModel) + "." + nameof(ExceptionTrackingTitles.LeaveFeedBackDeclined),
                            "Response",
                            AppGlobals.ToDictionary());
                        // The error alert appears only when the response carries an Error, and
                        // other failures return without any message.
                        messageDialog.ErrorAlert("Sorry, could not send response, please try again");
                    }
                    
                    return;
                }
                
                eventTrackerService.TrackEvent("LeaveFeedbackDeclined");
                // Published only after a successful decline, so listeners can reload feedback.
                appMessagingCenter.PublishRefreshFeedbackMessage(this);
            }
            catch (System.Exception exception)
            {
                // Exceptions are tracked, but the user sees no alert.
                eventTrackerService.TrackException(exception, EventAreaTypes.ViewModelLoadingError, nameof(FeedbackGivenItemViewModel) + "." + nameof(ExceptionTrackingTitles.LeaveFeedBackDeclined),
                    null, AppGlobals.ToDictionary());
            }
            finally
            {
                messageDialog.HideLoadingDialog();
            }
        }
        
        /// <summary>
        /// Passing true tracks "LeaveFeedback_BeginLeaveFeedback" and false tracks
        /// "LeaveFeedback_CommentsEntered". This class calls it only with false.
        /// </summary>
        private static void TrackFeedbackAnswer(bool startedToLeaveFeedback)
        {
            string eventName = startedToLeaveFeedback ? "LeaveFeedback_BeginLeaveFeedback" : "LeaveFeedback_CommentsEntered";
            
            var eventTrackerService = IoC.Container.Get<IEventTrackerService>();
            eventTrackerService.TrackEvent(eventName);
        }

        /// <summary>
        /// Each read creates a new command, and both commands are enabled only while
        /// FeedbackResponse is non-null.
        /// </summary>
        public IMvxAsyncCommand NoLeaveFeedBackCommand => new MvxAsyncCommand(LeaveFeedBackDeclined, CanSendFeedbackResponse );
        public IMvxAsyncCommand YesLeaveFeedBackCommand => new MvxAsyncCommand(YesLeaveFeedBack, CanSendFeedbackResponse );
    }
}
