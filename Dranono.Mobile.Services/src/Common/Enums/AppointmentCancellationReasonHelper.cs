/*
 * Builds the cancellation reasons offered for an appointment as label/value pairs, where each
 * label comes from the ToFriendly overload in EnumHelper. The two flags decide which reasons are
 * added. Reasons are added one by one into a Dictionary keyed by label, and the result is copied
 * into a list. Every reason therefore needs a distinct label, because Add throws ArgumentException
 * on a duplicate key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dranono.Mobile.Services.Common.Enums
{
    public static class AppointmentCancellationReasonHelper
    {
        /// <summary>
        /// Traced cases: isValuation true gives ListingWithAnotherAgent, NoLongerInterested,
        /// DifferentTypeOfValuation, Reschedule, Other, and isSeller is then ignored. Both flags
        /// false gives BookedInError, NoLongerInterested, Other. A seller with isValuation false
        /// gets only NoLongerInterested and Other.
        /// </summary>
        public static List<KeyValuePair<string, AppointmentCancellationReasonType>> GetAppointmentCancellationReasonsList(bool isSeller = false, bool isValuation = false)
        {
            var cancelAppointmentReasonList = new Dictionary<string, AppointmentCancellationReasonType>();

            if (isValuation)
            {
                cancelAppointmentReasonList.Add(AppointmentCancellationReasonType.ListingWithAnotherAgent.ToFriendly(), AppointmentCancellationReasonType.ListingWithAnotherAgent);
            }
            if (!isValuation && !isSeller)
            {
                cancelAppointmentReasonList.Add(AppointmentCancellationReasonType.BookedInError.ToFriendly(), AppointmentCancellationReasonType.BookedInError);
            }

            cancelAppointmentReasonList.Add(AppointmentCancellationReasonType.NoLongerInterested.ToFriendly(), AppointmentCancellationReasonType.NoLongerInterested);

            if (isValuation)
            {
                cancelAppointmentReasonList.Add(AppointmentCancellationReasonType.DifferentTypeOfValuation.ToFriendly(), AppointmentCancellationReasonType.DifferentTypeOfValuation);
                cancelAppointmentReasonList.Add(AppointmentCancellationReasonType.Reschedule.ToFriendly(), AppointmentCancellationReasonType.Reschedule);
            }

            cancelAppointmentReasonList.Add(AppointmentCancellationReasonType.Other.ToFriendly(), AppointmentCancellationReasonType.Other);
            return cancelAppointmentReasonList.ToList();
        }

    }

}
