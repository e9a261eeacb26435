/*
 * Turns a diary response into a list of valuation appointments. The public extension method hands
 * the response to a private mapper. That mapper keeps only events of type Valuation and copies
 * every field of each into a new AppointmentModel. A null response, or a missing or empty event
 * list, gives an empty list, not null.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Valuations.Models.Domain;

namespace Dranono.Mobile.Services.BookVal.Models.Extensions
{
    public static class DiaryResponseModelExtensions
    {
        public static IList<AppointmentModel> MapToAppointmentList(this DiaryResponseModel data)
        {
            return MapValuationAppointments(data);
        }

        private static IList<AppointmentModel> MapValuationAppointments(DiaryResponseModel data)
        {
            // A null response and a null or empty Events both fail this test and fall through to
            // the empty list below.
            if (data?.Events != null && data != null && data.Events.Count() > 0)
            {
                // Filtering happens before mapping, and order is kept. For example, events
                // [Viewing, Valuation, Valuation] give a two-item list in that same order.
                return data.Events
                    .Where(e => e.EventType == EventType.Valuation)
                    .Select(e => new AppointmentModel
                    {
                        Id = e.Id,
                        PropertyId = e.PropertyId,
                        ListingId = e.ListingId,
                        EventType = e.EventType,
                        EventStart = e.EventStart,
                        EventEnd = e.EventEnd,
                        AppointmentMadeBy = e.AppointmentMadeBy,
                        AppointmentMadeWith = e.AppointmentMadeWith,
                        AppointmentConfirmed = e.AppointmentConfirmed,
                        Address = e.Address,
                        AccompaniedViewing = e.AccompaniedViewing,
                        UserId = e.UserId,
                        Forename = e.Forename,
                        Surname = e.Surname,
                        Telephone = e.Telephone,
                        OwnerUserId = e.OwnerUserId,
                        OwnerForename = e.OwnerForename,
                        OwnerSurname = e.OwnerSurname,
                        OwnerTelephone = e.OwnerTelephone,
                        ToLet = e.ToLet,
                        PropertyTimeZone = e.PropertyTimeZone,
                        LockBoxReferenceGuid = e.LockBoxReferenceGuid,
                        LockBoxId = e.LockBoxId,
                        AppointmentReference = e.AppointmentReference
                    })
                    .ToList();
            }
            // An empty, non-null list, so callers can iterate the result without checking for
            // null.
            return new List<AppointmentModel>();
        }
    }
}
