/*
 * Holds one message of a conversation thread: ids and names of both parties, body, subject,
 * optional property id and date. Four computed flags combine IsFromOtherParty with HasBeenViewed,
 * and TimeStamp formats Date on demand.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Services.Messaging.Models.Domain
{
    public class ConversationMessageModel
    {
        public int MessageId { get; set; }
        public string Body { get; set; }
        public string OtherPartyName { get; set; }
        public bool IsFromOtherParty { get; set; } 
        public DateTime Date { get; set; }
        public string ThreadId { get; set; }
        public int? PropertyId { get; set; }
        public int SenderUserId { get; set; }
        public string SenderName { get; set; }
        public int RecipientUserId { get; set; }
        public string Subject { get; set; }
        public int OtherPartyId { get; set; }
        public int RecipientId { get; set; }
        public int SenderId { get; set; }

        public bool HasBeenViewed { get; set; }

        /// <summary>
        /// Exactly one of these four flags is true at a time; for example, an own message
        /// (IsFromOtherParty false) that has been viewed gives only ViewedByOtherParty.
        /// </summary>
        public bool UnViewedByOtherParty => !IsFromOtherParty && !HasBeenViewed;

        public bool ViewedByOtherParty => !IsFromOtherParty && HasBeenViewed;

        public bool UnViewedByCustomer => IsFromOtherParty && !HasBeenViewed;

        public bool ViewedByCustomer => IsFromOtherParty && HasBeenViewed;

        public string Cursor { get; set; }

        /// <summary>
        /// Resolves the formatter from the container on every read, so it must be registered before
        /// this property is accessed.
        /// </summary>
        public string TimeStamp => IoC.Container.Get<IDateFormatter>().ToString(Date, DateTimeFormat.TimeStamp);
    }
}
