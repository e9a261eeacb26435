/*
 * Data holder for one tracked property: the user id, the nested Property type from
 * TrackedPropertiesResponseModel reached through the alias, tracking and interest dates, a closing
 * date and a cursor string.
 */
using System;
using Dranono.Mobile.Services.Property.Services.Queries;
using TrackedPropertiesResponseModel = Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class SavedPropertyModel
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public TrackedPropertiesResponseModel.Property Property { get; set; }
        public DateTime DateTracked { get; set; }
        public bool NotificationOfInterest { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DateOfInterest { get; set; }
        public DateTime ClosingDate { get; set; }
        public string Cursor { get; set; }
    }
}
