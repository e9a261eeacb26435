/*
 * Command asking for a viewing to be cancelled, naming it by viewing or appointment id, with the
 * acting user, any impersonator and the reason.
 */
using System;
using ELDALIA.Viewing.Contract.Enums;

namespace ELDALIA.Viewing.Contract.Internal.Commands
{
    public class CancelViewingV1
    {
        public Guid? ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        public EnumCancellationReasonV1 CancellationReasonV1 { get; set; }
        public int? UserId { get; set; }
        public Guid? ImpersonatorPublicUserId { get; set; }
        public int? ImpersonatorUserId { get; set; }
        public Guid? PublicUserId { get; set; }
        /// <summary>
        /// Nullable, so a sender can leave the email choice unset rather than false.
        /// </summary>
        public bool? SendViewingCancelledEmailNotifications { get; set; }
    }
}
