/*
 * Event data for a confirmed viewing: who confirmed it, acting and impersonating users, listing,
 * viewer and owner.
 */
using System;

namespace ELDALIA.Viewing.Contract
{
    public class ViewingConfirmedV1
    {
        public Guid ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        public int UserId { get; set; }
        public int ImpersonatorUserId { get; set; }
        public Guid ImpersonatorPublicUserId { get; set; }
        /// <summary>
        /// Nullable, while ConfirmedByPublicUserId is always present.
        /// </summary>
        public Guid? PublicUserId { get; set; }
        public Guid ConfirmedByPublicUserId { get; set; }
        public string ListingId { get; set; }
        public Guid ViewerPublicUserId { get; set; }
        public Guid? OwnerPublicUserId { get; set; }
    }
}
