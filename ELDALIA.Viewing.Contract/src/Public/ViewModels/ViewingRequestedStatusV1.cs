/*
 * Reports a requested viewing's booking status, time window, slot and open-home flag.
 */
using System;
using ELDALIA.Viewing.Contract.Enums;

namespace ELDALIA.Viewing.Contract.Public.ViewModels
{
    public class ViewingRequestedStatusV1
    {
        public DateTime StartUtc { get; set; }
        public DateTime EndUtc { get; set; }
        public BookingStatusV1 Status { get; set; }
        public bool IsOpenHome { get; set; }
        public string ListingId { get; set; }
        /// <summary>
        /// Not nullable and numbered from 1, so an unset Slot holds 0, a value with no name.
        /// </summary>
        public ViewingSlot Slot { get; set; }
        public Guid ViewingId { get; set; }
    }
}
