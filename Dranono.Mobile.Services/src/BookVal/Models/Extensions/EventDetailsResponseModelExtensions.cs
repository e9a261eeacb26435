/*
 * Maps an event details response onto the EventDetails domain model. The public extension method
 * forwards to a private mapper, which copies each field across. It builds a fresh EventWith from
 * the nested person when one is present.
 */
using Dranono.Mobile.Services.Valuations.Models.Domain;
using Dranono.Mobile.Services.Valuations.Models.Response;

namespace Dranono.Mobile.Services.BookVal.Models.Extensions
{
    public static class EventDetailsResponseModelExtensions
    {
        public static EventDetails MapToEventDetails(this EventDetailsResponseModel data)
        {
            return MapEventDetailsResponse(data);
        }

        /// <summary>
        /// data must not be null: it is dereferenced before any check.
        /// </summary>
        private static EventDetails MapEventDetailsResponse(EventDetailsResponseModel data)
        {
            EventWith eventWith = null;
            // The nested object is copied only when present; a null EventWith stays null in the
            // result rather than being dereferenced.
            if (data.EventWith != null)
            {
                eventWith = new EventWith {
                    Email = data.EventWith.Email,
                    Forename = data.EventWith.Forename,
                    Id = data.EventWith.Id,
                    Phone = data.EventWith.Phone,
                    Surname = data.EventWith.Surname,
                    Title = data.EventWith.Title
                };
            }
            // PropertyId is unwrapped with GetValueOrDefault, so a null id becomes 0 and 42 stays
            // 42. The other fields are assigned as they are.
            return new EventDetails
            {
                Address = data.Address,
                AppointmentReference = data.AppointmentReference,
                EventId = data.EventId,
                Type = data.Type,
                Dates = data.Dates,
                EventEnd = data.EventEnd,
                EventStart = data.EventStart,
                EventWith = eventWith,
                EventWithRole = data.EventWithRole,
                IsOwnProperty = data.IsOwnProperty,
                ListingId = data.ListingId,
                PropertyId = data.PropertyId.GetValueOrDefault(),
                PropertyTimeZone = data.PropertyTimeZone,
                ToLet = data.ToLet,
                UserIdBy = data.UserIdBy,
                UserIdTo = data.UserIdTo
            };
        }
    }
}
