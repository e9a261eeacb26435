/*
 * Builds display data for one feedback response about the user's own property. From the response
 * it sets the other party's id and name, the "from" text, a viewing date line, a coloured status
 * pill and, when feedback exists, a message prompt. All of this is worked out once, in the
 * constructor.
 */
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Feedback.Models.Extensions;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public class FeedbackMyPropertyItemViewModel : BaseFeedbackItemViewModel
    {
        public FeedbackMyPropertyItemViewModel(FeedbackResponseModel feedbackResponse) 
            : base(feedbackResponse)
        {
            // Assigned before Initialise, which reads FeedbackResponse to derive every display
            // field.
            FeedbackResponse = feedbackResponse;
            Initialise();
        }

        protected override void Initialise()
        {
            base.Initialise();

            // With no response, only the base initialisation takes effect.
            if (FeedbackResponse == null)
                return;

            // The formatter is resolved from the IoC container and writes the date with day name,
            // day number and long month.
            var viewingDate = IoC.Container.Get<IDateFormatter>().ToString(FeedbackResponse.ViewingDate, DateTimeFormat.DayNameDayNumberMonthLong);
            // With no user, OtherPartyId and OtherPartyName keep whatever the base class set, and
            // that name is used in the texts below.
            if (FeedbackResponse.User != null)
            {

                OtherPartyId = FeedbackResponse.User.UserId;
                OtherPartyName = FeedbackResponse.User.FullName;
            }

            // Passes whether any comments exist, so the text can differ for feedback without
            // comments.
            FeedbackFrom = FeedbackResponse.Status.ToFeedbackFromText(OtherPartyName, !string.IsNullOrEmpty(FeedbackResponse.Comments));
            ViewingDetails = $"Viewing attended on {viewingDate}";

            SetStatusPill();

            // When HasFeedback is false, MessageUserText keeps the value set by the base class.
            if (HasFeedback)
                MessageUserText = $"Message {OtherPartyName}";
        }

        private void SetStatusPill()
        {
            StatusPillViewModelColor color;
            string statusMessage;
            // RequestEnded gives a grey "Awaiting", RequestNotStarted a purple "New" and
            // FeedbackRecieved a green "Received". Any other status falls to a white "Not
            // provided".
            switch (FeedbackResponse.Status)
            {
                case FeedbackStatus.RequestEnded:
                    color = StatusPillViewModelColor.Grey;
                    statusMessage = "Awaiting";
                    break;
                case FeedbackStatus.RequestNotStarted:
                    color = StatusPillViewModelColor.Purple;
                    statusMessage = "New";
                    break;
                case FeedbackStatus.FeedbackRecieved:
                    color = StatusPillViewModelColor.Green;
                    statusMessage = "Received";
                    break;
                default:
                    color = StatusPillViewModelColor.White;
                    statusMessage = "Not provided";
                    break;
            }

            StatusPill = new StatusPillViewModel
            {
                Color = color,
                Text = statusMessage
            };
        }
    }
}
