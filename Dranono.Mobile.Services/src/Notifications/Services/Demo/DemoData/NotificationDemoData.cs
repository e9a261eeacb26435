/*
 * Builds a fixed, single-page set of two read notifications, an offer and a feedback item, when
 * the class is first used. The set sits in a settable static property that the demo service hands
 * out, and calling Init again rebuilds it.
 */
using Dranono.Mobile.Services.Notifications.Models.Domain.Response;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Notifications.Services.Demo.DemoData
{
    public static class NotificationDemoData
    {
        static NotificationDemoData()
        {
            Init();
        }

        /// <summary>
        /// Replaces the whole response, so any changes callers made to the shared instance are
        /// discarded.
        /// </summary>
        public static void Init()
        {
            SetNotifications();
        }

        public static NotificationsCoreResponseModel Notifications { get; set; }

        static void SetNotifications()
        {
            // Timestamps are relative to the current date: created and updated times are both five
            // days before today, at 21:00 and 18:45. The list therefore looks equally recent on
            // every run.
            Notifications = new NotificationsCoreResponseModel
            {
                PageCount = 1,
                PageIndex = 1,
                Notifications = new List<NotificationCoreModel>
                {
                    new NotificationCoreModel { Id = 1, CreatedDate = DateTime.Today.AddDays(-5).AddHours(21), IsDeleted = false, IsRead = true, MessageType = "Offer", UpdatedDate = DateTime.Today.AddDays(-5).AddHours(21), MessageText = "You have a new offer!", MessageData = "{\"OfferId\":2,\"PropertyId\":\"8\",\"ListingId\":\"test\",\"Subtype\":0}" },
                    new NotificationCoreModel { Id = 2, CreatedDate = DateTime.Today.AddDays(-5).AddHours(18).AddMinutes(45), IsDeleted = false, IsRead = true, MessageType = "Feedback", UpdatedDate = DateTime.Today.AddDays(-5).AddHours(18).AddMinutes(45), MessageText = "You have new feedback!", MessageData = "{\"FeedbackId\":4,\"PropertyId\":\"8\",\"ListingId\":\"test\"}" },
                }
            };
        }
    }
}
