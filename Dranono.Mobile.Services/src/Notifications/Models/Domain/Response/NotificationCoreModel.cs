/*
 * Maps one notification: its id, created and updated dates, a type string, title and text, plus
 * read and deleted flags.
 */
using Newtonsoft.Json;
using System;
namespace Dranono.Mobile.Services.Notifications.Models.Domain.Response
{
    public class NotificationCoreModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("createdDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("updatedDate")]
        public DateTime UpdatedDate { get; set; }

        [JsonProperty("messageType")]
        public string MessageType { get; set; }

        [JsonProperty("isRead")]
        public bool IsRead { get; set; }

        [JsonProperty("messageTitle")]
        public string MessageTitle { get; set; }

        [JsonProperty("messageText")]
        public string MessageText { get; set; }

        /// <summary>
        /// The payload stays a raw string, so any structure inside it must be parsed by whoever
        /// reads it.
        /// </summary>
        [JsonProperty("messageData")]
        public string MessageData { get; set; }

        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
    }
}
