using System;
using Dranono.Mobile.Services.Notifications.Enums;

namespace Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data
{
    /// <summary>
    /// A notification as kept in the per-user notification store: the server fields plus the
    /// property details looked up for it. NotificationId is the store key.
    /// </summary>
    public class NotificationDataModel
    {
        public string NotificationId { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime? DateUpdated { get; set; }

        public bool IsRead { get; set; }

        public NotificationType TypeOfNotification { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Raw JSON payload whose shape depends on TypeOfNotification.
        /// </summary>
        public string MessageJSONData { get; set; }

        public string PropertyId { get; set; }

        public string ListingId { get; set; }

        public string PropertyAddress { get; set; }

        public string PropertyImageUrl { get; set; }

        public string PropertyTimeZone { get; set; }
    }
}
