/*
 * Event data for a cancelled viewing: reason, acting user and impersonator ids, email choice,
 * listing, viewer, owner and canceller.
 */
using System;
using ELDALIA.Viewing.Contract.Enums;

namespace ELDALIA.Viewing.Contract
{
    public class ViewingCancelledV1
    {
        public Guid ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        /// <summary>
        /// Named CancellationReason, unlike CancellationReasonV1 on the cancel command.
        /// </summary>
        public EnumCancellationReasonV1 CancellationReason { get; set; }
        public int? UserId { get; set; }
        public int? ImpersonatorUserId { get; set; }
        public Guid? ImpersonatorPublicUserId { get; set; }
        public Guid? PublicUserId { get; set; }
        public bool? SendViewingCancelledEmailNotifications { get; set; }
        public string ListingId { get; set; }
        /// <summary>
        /// Viewer id is required; owner and canceller ids may be null.
        /// </summary>
        public Guid ViewerPublicUserId { get; set; }
        public Guid? OwnerPublicUserId { get; set; }
        public Guid? CancelledByPublicUserId { get; set; }
    }
}
