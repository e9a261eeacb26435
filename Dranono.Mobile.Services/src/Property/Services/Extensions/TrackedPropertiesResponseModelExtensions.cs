/*
 * Converts the tracked-properties query result into a list of saved-property models. Each edge of
 * the user's tracked-properties connection becomes one model, in edge order. The model's fields
 * come from the edge's node, and its cursor comes from the edge itself.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Services.Queries;
using TrackedPropertiesResponseModel = Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel;

namespace Dranono.Mobile.Services.Property.Services.Extensions
{
    public static class TrackedPropertiesResponseModelExtensions
    {
        public static ICollection<SavedPropertyModel> MapToTrackedPropertiesList(this TrackedPropertiesResponseModel.Data data)
        {
            var properties = new List<SavedPropertyModel>();

            // A null edge collection gives an empty list. Data, User and TrackedProperties must be
            // non-null, or a NullReferenceException is thrown.
            if (data.User.TrackedProperties.Edges != null)
            {
                foreach (var edge in data.User.TrackedProperties.Edges)
                {
                    properties.Add(MapTrackedPropertyResponseToSavedProperty(edge, edge.Node));
                }
            }
            return properties;
        }

        private static SavedPropertyModel MapTrackedPropertyResponseToSavedProperty(TrackedPropertiesResponseModel.Edge edge, TrackedPropertiesResponseModel.Node propertyResponse)
        {
            // The node fields are copied as they are. Cursor comes from the edge, so each saved
            // item keeps its position for later paging.
            return new SavedPropertyModel
            {
                Id = propertyResponse.Id,
                UserId = propertyResponse.UserId,
                Property = propertyResponse.Property,
                DateTracked = propertyResponse.DateTracked,
                NotificationOfInterest = propertyResponse.NotificationOfInterest,
                DateOfInterest = propertyResponse.DateOfInterest,
                ClosingDate = propertyResponse.ClosingDate,
                Cursor = edge.Cursor
            };
        }
    }
}
