/*
 * Command moving a viewing, named by viewing or appointment id, to a new start and end.
 */
using System;

namespace ELDALIA.Viewing.Contract.Internal.Commands
{
    public class RescheduleViewingV1
    {
        public Guid? ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        /// <summary>
        /// Both times are UTC by name only; DateTime itself does not enforce the kind.
        /// </summary>
        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        public Guid ImpersonatorPublicUserId { get; set; }
        public int ImpersonatorUserId { get; set; }
        public Guid ResheduledByPublicUserId { get; set; }
        public bool InstantConfirm { get; set; }
    }
}
