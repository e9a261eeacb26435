/*
 * Turns a notification type name and its JSON payload into the title and body of a push
 * notification. GeTitleAndMessage picks a payload class from the type string, deserializes the
 * JSON with Newtonsoft.Json and passes the object to one private builder per type. Most builders
 * branch on the payload's subtype and Version: V2 gets a title plus detail built from names,
 * amounts or dates, while V1, V3 and Unknown get shorter wording and an empty title. The viewing
 * builder first moves the viewing time into UK local time. The class holds no state, so calls are
 * independent.
 */
using System;
using Newtonsoft.Json;
using ELDALIA.Mobile.PushNotifications.Contract.Data;
using ELDALIA.Mobile.PushNotifications.Contract.Data.Enums;
using TimeZoneConverter;

namespace ELDALIA.Mobile.PushNotifications.Contract.Helpers
{
  public static class NotificationMessageProvider
  {
    /// <summary>
    /// The type string must match one of the six case labels exactly, since the match is
    /// case-sensitive; any other value, including null, skips every case and returns two empty
    /// strings.
    /// </summary>
    public static (string title, string message) GeTitleAndMessage(string notificationType, string jsonMessageData)
    {
      // Both start empty, so an unmatched type, subtype or version yields empty strings rather
      // than null.
      var title = string.Empty;
      var message = string.Empty;
      switch (notificationType)
      {
        // Each case deserializes into its own payload class; JSON properties the class lacks are
        // ignored, and missing ones keep their defaults, such as Version Unknown and the
        // zero-valued subtype.
        case "Viewing":
          (title, message) =
            GetViewingTitleAndMessage(JsonConvert.DeserializeObject<ViewingNotificationData>(jsonMessageData));
          break;
        case "Offer":
          (title, message) =
            GetOfferTitleAndMessage(JsonConvert.DeserializeObject<OfferNotificationData>(jsonMessageData));
          break;
        case "Message":
          (title, message) =
            GetMessageTitleAndMessage(JsonConvert.DeserializeObject<MessageNotificationData>(jsonMessageData));
          break;
        case "Feedback":
          (title, message) =
            GetFeedbackTitleAndMessage(JsonConvert.DeserializeObject<FeedbackNotificationData>(jsonMessageData));
          break;
        case "PBPlusEnergy":
          (title, message) =
            GetPbPlusTitleAndMessage(JsonConvert.DeserializeObject<PBPlusEnergyNotificationData>(jsonMessageData));
          break;
        case "Valuation":
          (title, message) =
            GetValuationTitleAndMessage(JsonConvert.DeserializeObject<ValuationNotificationData>(jsonMessageData));
          break;
      }

      return (title, message);
    }

    private static (string title, string message) GetPbPlusTitleAndMessage(PBPlusEnergyNotificationData pbPlusData)
    {
      var title = string.Empty;
      // The title is always empty for this type and neither Version nor Subtype is read; a null or
      // empty Message is replaced by the default energy-deal text.
      var message = string.IsNullOrEmpty(pbPlusData.Message) ? "Get a better energy deal with ELDALIA+" : pbPlusData.Message;

      return (title, message);
    }

    private static (string title, string message) GetValuationTitleAndMessage(ValuationNotificationData valuationData)
    {
      var title = string.Empty;
      var message = string.Empty;
      // Any other subtype value leaves both strings empty; because ValuationReportCreated is zero,
      // a payload with no Subtype still enters this branch.
      if (valuationData.Subtype == ValuationSubtype.ValuationReportCreated)
      {
        switch (valuationData.Version)
        {
          // Only V2 gets a title and the price; for example, RecommendedPrice 325000.4 formats
          // with N0 as 325,000 under a culture that groups digits with commas, with the fraction
          // rounded off.
          case NotificationDataVersion.V2:
            
          title = $"Your valuation report is ready to view";
          message = $"Your property recommended asking price is £{valuationData.RecommendedPrice:N0}. View your report for more details";
            break;
          // V1, V3 and Unknown all land here, so the title stays empty.
          default:
            message = "Your LPE has prepared your valuation report";
            break;
        } 
      }

      return (title, message);
    }

    private static (string title, string message) GetFeedbackTitleAndMessage(FeedbackNotificationData feedbackData)
    {
      var title = string.Empty;
      string message;

      // For V2 the reviewer's name goes in the title and the review becomes the body; a null
      // ReviewerFullName concatenates as empty, giving "Feedback received from ", and a null
      // ShortReview leaves the message null.
      switch (feedbackData.Version)
      {
        case NotificationDataVersion.V2:
          title = "Feedback received from " + feedbackData.ReviewerFullName;
          message = feedbackData.ShortReview;
          break;
        default:
          message = "You have new feedback to review!";
          break;
      }

      return (title, message);
    }

    private static (string title, string message) GetMessageTitleAndMessage(MessageNotificationData messageData)
    {
      var title = string.Empty;
      string message;
      // Both branches use SenderFullName: V2 puts it in the title with ShortMessage as the body,
      // while other versions put it in the message and leave the title empty.
      switch (messageData.Version)
      {
        case NotificationDataVersion.V2:
          title = "New message from " + messageData.SenderFullName;
          message = messageData.ShortMessage;
          break;
        default:
          message = "New message from " + messageData.SenderFullName;
          break;
      }

      return (title, message);
    }

    private static (string title, string message) GetOfferTitleAndMessage(OfferNotificationData offerData)
        {
            string title = string.Empty;
            string message = string.Empty;

        // Subtype chooses the event and Version chooses the wording; the inbox alias names in
        // OfferSubtype share these values, so a payload carrying Placed is handled as OfferMade,
        // and a value matching no case leaves both strings empty.
        switch (offerData.Subtype)
        {
          case OfferSubtype.OfferMade:
            switch (offerData.Version)
            {
              case NotificationDataVersion.V2:
                title = "You've received a new offer!";
                // For example, Amount 250000 gives "Offer of £250,000 received from " followed by
                // OtherPartyFullName; N0 rounds to whole pounds and uses the current culture's
                // digit grouping.
                message = $"Offer of £{offerData.Amount:N0} received from {offerData.OtherPartyFullName}";
                break;
              // Non-V2 payloads fill only the message variable; the title stays empty.
              default:
                message = "You have a new offer!";
                break;
            }

            break;
          case OfferSubtype.OfferWithdrawn:
            switch (offerData.Version)
            {
              case NotificationDataVersion.V2:
                title = "Offer has been withdrawn";
                message = $"Offer of £{offerData.Amount:N0} withdrawn by {offerData.OtherPartyFullName}";
                break;
              default:
                message = "A buyer has withdrawn their offer.";
                break;
            }
            break;

          case OfferSubtype.OfferAccepted:
            switch (offerData.Version)
            {                
              case NotificationDataVersion.V2:
                title = "Your offer has been accepted!";
                message = $"Offer of £{offerData.Amount:N0} accepted by {offerData.OtherPartyFullName}";
                break;
              default:
                message = "Your offer has been accepted!";
                break;
            }
            break;

          case OfferSubtype.OfferDeclined:
            switch (offerData.Version)
            {
              case NotificationDataVersion.V2:
                title = "Your offer has been declined";
                message = $"Offer of £{offerData.Amount:N0} declined by {offerData.OtherPartyFullName}";
                break;
              default:
                message = "Your offer has been declined.";
                break;
            }
            break;

          case OfferSubtype.OfferUpdated:
            switch (offerData.Version)
            {
              case NotificationDataVersion.V2:
                title = "You have an updated offer!";
                message = $"Offer of £{offerData.Amount:N0} updated by {offerData.OtherPartyFullName}";
                break;
              default:
                message = "You have an updated offer!";
                break;
            }
            break;
          case OfferSubtype.OfferAcceptanceWithdrawn:
            switch (offerData.Version)
            {
              case NotificationDataVersion.V2:
                title = "Offer acceptance withdrawn";
                // Unlike the other V2 offer texts, this one puts the other party's name first and
                // the amount last.
                message = $"{offerData.OtherPartyFullName} withdrew acceptance of your offer of £{offerData.Amount:N0}";
                break;
              default:
                message = "Your offer acceptance has been withdrawn.";
                break;
            }
            break;
        }

      return (title, message);
    }

    private static (string title, string message) GetViewingTitleAndMessage(ViewingNotificationData viewingData) {
      string title = string.Empty;
      string message = string.Empty;
      // Only six subtypes have cases; alias names such as Request, Cancelled,
      // FollowUpEvaluateBuyerForSeller and BuyerUpdatedViewingDateTime share values with handled
      // members and take their branches, while the cancel-request, SellerUpdatedViewingDateTime,
      // NewFeedback and Declined subtypes return two empty strings.
      switch (viewingData.Subtype)
      {
        case ViewingSubtype.ViewingToBeConfirmed:
          switch (viewingData.Version)
          {
            case NotificationDataVersion.V2:
              // Each V2 branch converts ViewingDate to UK time before formatting; dddd and MMMM
              // print day and month names in the current culture and HH:mm is 24-hour, so 13:30
              // UTC during British Summer Time shows as 14:30, and in winter as 13:30.
              var toBeConfirmedLocalDate = ConvertUtcDateToLocalDate(viewingData.ViewingDate);
              title = "This viewing is awaiting confirmation";
              message =
                $"Viewing requested by {viewingData.OtherPartyFullName} on {toBeConfirmedLocalDate:dddd, dd MMMM} at {toBeConfirmedLocalDate:HH:mm}";
              break;
            default:
              message = "You need to confirm availability for a requested viewing";
              break;
          }
          break;
        case ViewingSubtype.ViewingArranged:
          switch (viewingData.Version)
          {
            case NotificationDataVersion.V2:
              var arrangedLocalDate = ConvertUtcDateToLocalDate(viewingData.ViewingDate);
              title = "Your viewing is confirmed!";
              message =
                $"For {arrangedLocalDate:dddd, dd MMMM} at {arrangedLocalDate:HH:mm} with {viewingData.OtherPartyFullName}";
              break;
            default:
              message = "New viewing arranged!";
              break;
          }
          break;
        // ViewingArranged and ViewingConfirmed produce the same V2 title and message; only their
        // fallback texts differ.
        case ViewingSubtype.ViewingConfirmed:
          switch (viewingData.Version)
          {
            case NotificationDataVersion.V2:
              var confirmedLocalDate = ConvertUtcDateToLocalDate(viewingData.ViewingDate);
              title = "Your viewing is confirmed!";
              message =
                $"For {confirmedLocalDate:dddd, dd MMMM} at {confirmedLocalDate:HH:mm} with {viewingData.OtherPartyFullName}";
              break;
            default:
              message = "Viewing confirmed!";
              break;
          }
          break;
        case ViewingSubtype.ViewingCancelled:
          switch (viewingData.Version)
          {
            case NotificationDataVersion.V2:
              var cancelledLocalDate = ConvertUtcDateToLocalDate(viewingData.ViewingDate);
              title = "Your viewing has been cancelled";
              message =
                $"For {cancelledLocalDate:dddd, dd MMMM} at {cancelledLocalDate:HH:mm} with {viewingData.OtherPartyFullName}";
              break;
            default:
              message = "One of your viewings has been cancelled.";
              break;
          }
          break;
        case ViewingSubtype.ViewingOutcomeRequired:
          switch (viewingData.Version)
          {
            case NotificationDataVersion.V2:
              var outcomeRequiredLocalDate = ConvertUtcDateToLocalDate(viewingData.ViewingDate);
              title = "Feedback required";
              // Unlike the other V2 viewing texts, this one does not name the other party.
              message = $"Let the seller know how your viewing went on {outcomeRequiredLocalDate:dddd, dd MMMM} at {outcomeRequiredLocalDate:HH:mm}";
              break;
            default:
              message = "Please leave feedback for your recent viewing.";
              break;
          }
          break;
        case ViewingSubtype.ViewingRearranged:
          switch (viewingData.Version)
          {
            case NotificationDataVersion.V2:
              var rearrangedLocalDate = ConvertUtcDateToLocalDate(viewingData.ViewingDate);
              title = "Your viewing has been rescheduled";
              message = $"By {viewingData.OtherPartyFullName} new date and time requested: {rearrangedLocalDate:dddd, dd MMMM} at {rearrangedLocalDate:HH:mm}";
              break;
            default:
              message = "One of your viewings has been rearranged.";
              break;
          }
          break;
      }

      return (title, message);
    }

    /// <summary>
    /// Treats the incoming time as UTC and returns the wall-clock time in Europe/London, which runs
    /// at UTC+0 in winter and UTC+1 in summer.
    /// </summary>
    private static DateTime ConvertUtcDateToLocalDate(DateTime viewingDate)
    {
      // An Unspecified kind, such as a date parsed without any offset, is re-tagged as UTC so that
      // ConvertTimeFromUtc reads it as UTC; values already marked Utc pass through unchanged.
      var utcDate = viewingDate.Kind == DateTimeKind.Unspecified
        ? DateTime.SpecifyKind(viewingDate, DateTimeKind.Utc)
        : viewingDate;
      // TZConvert resolves the IANA zone name on Windows as well as on Linux; the lookup runs on
      // every call.
      var localTimezone = TZConvert.GetTimeZoneInfo("Europe/London");
      var localDate = TimeZoneInfo.ConvertTimeFromUtc(utcDate, localTimezone);

      return localDate;
    }
  }
}
