/*
 * Data for a cancellation email to the seller: property address, seller name, recipient list and
 * reason.
 */
using System;
using System.Collections.Generic;
using ELDALIA.Viewing.Contract.Enums;

namespace ELDALIA.Viewing.Contract.Notification.Email
{
    public class ViewingCancelledSellerEmailPreparedV1
    {
        public Guid ViewingId { get; set; }
        /// <summary>
        /// Nullable, unlike ViewingId, which a message always carries.
        /// </summary>
        public Guid? AppointmentId { get; set; }
        public string PropertyAddress { get; set; }
        public string SellerName { get; set; }
        public List<string> Recipients { get; set; }
        public EnumCancellationReasonV1 CancellationReasonV1 { get; set; }
    }
}
