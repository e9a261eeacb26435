/*
 * Base class for feedback list items that holds one feedback response and the values read from it.
 * A subclass or caller must call Initialise after FeedbackResponse is set, because neither
 * constructor calls it; without that call HasFeedback, ViewerId, ViewerName and Property keep
 * their defaults. OtherPartyId and OtherPartyName are never set here, so whatever builds the item
 * must set them before the message command runs. The message command records an analytics event
 * and opens the chat screen, but only for accepted feedback.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Services;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.Feedback.Enums;
using Dranono.Mobile.Services.Feedback.Models.Response;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Property.Models.Domain;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    public abstract class BaseFeedbackItemViewModel : ObservableObject
    {
        protected BaseFeedbackItemViewModel()
        {
        }

        protected BaseFeedbackItemViewModel(FeedbackResponseModel feedbackResponse)
        {
            FeedbackResponse = feedbackResponse;
        }

        protected virtual void Initialise()
        {
            if (FeedbackResponse == null)
            {
                return;
            }

            // Any status other than Rejected or Expired counts as having feedback; for example
            // Accepted gives true and Expired gives false.
            HasFeedback = FeedbackResponse.Status != FeedbackStatus.Rejected
                          && FeedbackResponse.Status != FeedbackStatus.Expired;

            // With no user on the response, ViewerId falls back to 0 and ViewerName to null.
            ViewerId = FeedbackResponse.User?.UserId ?? 0;
            ViewerName = FeedbackResponse.User?.FullName;
            Property = FeedbackResponse.Property;
        }

        public SimplePropertyModel Property { get; private set; }

        public FeedbackResponseModel FeedbackResponse { get; set; }
        public StatusPillViewModel StatusPill { get; set; }
        public string FeedbackFrom { get; set; }
        public string MessageUserText { get; set; }
        public string ViewingDetails { get; set; }
        public int ViewerId { get; set; }
        public int OtherPartyId { get; set; }
        public string OtherPartyName { get; set; }
        public string ViewerName { get; set; }
        public bool HasFeedback { get; private set; }

        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public IMvxAsyncCommand<BaseFeedbackItemViewModel> MessageOtherPartyCommand =>
            new MvxAsyncCommand<BaseFeedbackItemViewModel>(MessageOtherParty);

        private async Task MessageOtherParty(BaseFeedbackItemViewModel selectedItem)
        {
            if (FeedbackResponse == null)
            {
                return;
            }

            // The event is recorded before the status check, so it is also recorded for feedback
            // that is not accepted.
            TrackMessageEvent();

            var navigation = IoC.Container.Get<INavigationService>();
            if (navigation != null)
            {
                // For any status other than Accepted, nothing happens after the event is tracked.
                if (FeedbackResponse.Status.Equals(FeedbackStatus.Accepted))
                {
                    // This reads Property.Address, so Initialise must already have copied in a
                    // response that carries a property with an address.
                    var parameters = new Dictionary<string, object>
                    {
                        { "PropertyId", Property.Id },
                        { "PropertyAddress", Property.Address.FormattedAddress },
                        { "OtherPartyId", OtherPartyId },
                        { "OtherPartyName", OtherPartyName }
                    };
                    await navigation.Navigate<ChatViewModel>(parameters);
                }
            }
        }

        private void TrackMessageEvent()
        {
            IoC.Container.Get<IEventTrackerService>().TrackEvent("ViewFeedback_MessageHomeownerOrLPE");
        }
    }
}
