/*
 * Turns a single-thread messages response into domain message models, one per edge and in edge
 * order. Each model's other party and direction are worked out against the logged-in user.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Authentication.Helpers;
using Dranono.Mobile.Services.Messaging.Models.Domain;
using Dranono.Mobile.Services.Messaging.Services.Queries.MessagesResponse;
namespace Dranono.Mobile.Services.Messaging.Services.Extensions
{
    public static class ConversationMessagesResponseModelExtensions
    {
        public static ICollection<ConversationMessageModel> MapToConversationMessageList(this Data data)
        {
            var messages = new List<ConversationMessageModel>();

            // A null Edges list yields an empty result. User, Thread and Messages themselves must
            // be non-null.
            if (data.User.Thread.Messages.Edges != null)
            {
                foreach (var returnedMessage in data.User.Thread.Messages.Edges)
                {
                    // The thread's property and the thread itself are passed with every edge, so
                    // all models share the same ThreadId and PropertyId.
                    messages.Add(MapMessageResponseToDomainMessage(returnedMessage, data.User.Thread.Property, data.User.Thread));
                }
            }

            return messages;
        }

        static ConversationMessageModel MapMessageResponseToDomainMessage(Edge messageResponse, MessagesResponse.Property propertyResponse, Thread threadResponse)
        {
            string otherPartyName;
            int otherPartyId;
            bool isFromOtherParty;

            // Direction depends on the sender. For example, with logged-in user 5, sender 5 and
            // recipient 9, the other party is 9 and isFromOtherParty is false. Any other sender
            // makes the sender the other party.
            if (messageResponse.Node.Sender.UserId == AuthenticationHelper.LoggedInUser.Id)
            {
                // Recipient.Contact must be non-null here. A null forename or surname just
                // concatenates as empty.
                otherPartyName = messageResponse.Node.Recipient.Contact.Forename + " " + messageResponse.Node.Recipient.Contact.Surname;
                otherPartyId = messageResponse.Node.Recipient.UserId;
                isFromOtherParty = false;
            }
            else
            {
                otherPartyName = messageResponse.Node.Sender.Contact.Forename + " " + messageResponse.Node.Sender.Contact.Surname;
                otherPartyId = messageResponse.Node.Sender.UserId;
                isFromOtherParty = true;
            }

            // Subject is always empty. A missing Property gives a null PropertyId through the
            // null-conditional. Read becomes HasBeenViewed, and the edge's cursor is kept for
            // paging.
            return new ConversationMessageModel
            {
                PropertyId = propertyResponse?.Id,
                Date = messageResponse.Node.Date,
                OtherPartyName = otherPartyName,
                IsFromOtherParty = isFromOtherParty,
                Body = messageResponse.Node.Body,
                ThreadId = threadResponse.Id,
                Subject = "",
                MessageId = messageResponse.Node.Id,
                OtherPartyId = otherPartyId,
                RecipientId = messageResponse.Node.Recipient.UserId,
                SenderId = messageResponse.Node.Sender.UserId,
                HasBeenViewed = messageResponse.Node.Read,
                SenderName = messageResponse.Node.Sender.Contact.Forename + " " + messageResponse.Node.Sender.Contact.Surname,
                Cursor = messageResponse.Cursor
            };
        }
    }
}
