/*
 * Data for a cancellation email carrying an expert name, property address, recipient list and
 * reason.
 */
using System;
using System.Collections.Generic;
using ELDALIA.Viewing.Contract.Enums;

namespace ELDALIA.Viewing.Contract.Notification.Email
{
    public class ViewingCancelledLpeEmailPreparedV1
    {
        public Guid ViewingId { get; set; }
        public Guid? AppointmentId { get; set; }
        public string ExpertName { get; set; }
        public string PropertyAddress { get; set; }
        public List<string> Recipients { get; set; }
        /// <summary>
        /// Reads as NotSpecified when unset, since that value is 0.
        /// </summary>
        public EnumCancellationReasonV1 CancellationReasonV1 { get; set; }
    }
}
