/*
 * View of one viewing: ids, numeric and public party ids, type, appointment window and state
 * flags.
 */
using System;
using ELDALIA.Viewing.Contract.Enums;

namespace ELDALIA.Viewing.Contract.Public.ViewModels
{
    public class ViewingV1
    {
        public Guid? ViewingId { get; set; }
        public Guid? AppointmentRef { get; set; }

        [Obsolete("We cannot, and have never been able to populate this. Do not use")]
        public string BuyerEmail { get; set; }
        public int? PropertyId { get; set; }
        public string ListingId { get; set; }
        public int? AgentId { get; set; }
        public int? SellerId { get; set; }
        public int? BuyerId { get; set; }
        /// <summary>
        /// Nullable, so an absent type is null rather than Preview, the enum's 0.
        /// </summary>
        public ViewingType? ViewingType { get; set; }
        public DateTime? AppointmentStart { get; set; }
        public DateTime? AppointmentEnd { get; set; }
        /// <summary>
        /// Status flags are separate bools, so nothing here stops several being true at once.
        /// </summary>
        public bool IsHistoric { get; set; }
        public bool IsConfirmed { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsProvisional { get; set; }
        /// <summary>
        /// Three states: null when unset, otherwise true or false.
        /// </summary>
        public bool? Attended { get; set; }

        public Guid? AgentPublicUserId { get; set; }
        public Guid? BuyerPublicUserId { get; set; }
        public Guid? SellerPublicUserId { get; set; }
        public Guid? UserToConfirmPublicUserId { get; set; }
        public int? ExternalBuyerAgentId { get; set; }
        public Guid? ExternalBuyerAgentPublicUserId { get; set; }
    }
}
