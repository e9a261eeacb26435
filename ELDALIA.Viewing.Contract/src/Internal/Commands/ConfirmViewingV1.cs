/*
 * Command to confirm a viewing named by viewing or appointment id, recording who confirmed it and
 * any impersonator.
 */
using System;

namespace ELDALIA.Viewing.Contract.Internal.Commands
{
    public class ConfirmViewingV1
    {
        public Guid? ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        public int UserId { get; set; }
        public Guid ImpersonatorPublicUserId { get; set; }
        public int ImpersonatorUserId { get; set; }
        public Guid ConfirmedByPublicUserId { get; set; }
    }
}
