/*
 * Event data that a viewing was marked attended or not, with who marked it, viewer, owner,
 * impersonator, listing and a version.
 */
using System;

namespace ELDALIA.Viewing.Contract
{
    public class ViewingAttendedV1
    {
        public Guid? AppointmentId { get; set; }
        public Guid ViewingId { get; set; }
        public bool Attended { get; set; }
        public ulong Version { get; set; }
        /// <summary>
        /// Required, as are viewer and impersonator ids; only the owner and appointment ids may be
        /// null.
        /// </summary>
        public Guid MarkedAttendedByPublicUserId { get; set; }
        public Guid? OwnerPublicUserId { get; set; }
        public Guid ViewerPublicUserId { get; set; }
        public Guid ImpersonatorPublicUserId { get; set; }
        public int ImpersonatorUserId { get; set; }
        public string ListingId { get; set; }
    }
}
