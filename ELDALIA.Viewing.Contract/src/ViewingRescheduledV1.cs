/*
 * Event data for a rescheduled viewing: listing, owner and viewer, who moved it, the new start and
 * end, and acting user ids.
 */
using System;

namespace ELDALIA.Viewing.Contract
{
    public class ViewingRescheduledV1
    {
        public Guid ViewingId { get; set; }
        public string ListingId { get; set; }
        public Guid? OwnerPublicUserId { get; set; }
        public Guid ViewerPublicUserId { get; set; }

        public Guid ResheduledByPublicUserId { get; set; }
        public Guid? AppointmentId { get; set; }
        /// <summary>
        /// Named AppointmentStart and AppointmentEnd here, not StartUtc and EndUtc as in the
        /// reschedule command.
        /// </summary>
        public DateTime AppointmentStart { get; set; }
        public DateTime AppointmentEnd { get; set; }
        public int UserId { get; set; }
        public int ImpersonatorUserId { get; set; }
        public Guid ImpersonatorPublicUserId { get; set; }
        public bool InstantConfirm { get; set; }
    }
}
