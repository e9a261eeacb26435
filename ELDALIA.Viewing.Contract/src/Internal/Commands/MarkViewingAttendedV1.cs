/*
 * Command recording whether a viewing, named by viewing or appointment id, was attended, and who
 * marked it.
 */
using System;

namespace ELDALIA.Viewing.Contract.Internal.Commands
{
    public class MarkViewingAttendedV1
    {
        public Guid? ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        /// <summary>
        /// Not nullable, so a command that omits it reads as not attended.
        /// </summary>
        public bool Attended { get; set; }
        [Obsolete("It is not reasonable for the command to know this before the record has been updated")]
        public ulong Version { get; set; }

        public int UserId { get; set; }
        public Guid PublicUserId { get; set; }
        public Guid ImpersonatorPublicUserId { get; set; }
        public int ImpersonatorUserId { get; set; }
    }
}
