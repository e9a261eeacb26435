/*
 * Two plain data classes for a property's pre-active state: the assigned Expert, valuation and
 * booking ids, instruction, publish and marketing dates, the last completed workflow step,
 * certificate flags, DIY validation flags and the property time zone. No member keeps related
 * fields consistent.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class PropertyPreactiveModel
    {
        public int Id { get; set; }
        public Expert Expert { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// ValuationId and HasValuation are set independently; nothing here keeps the flag in step
        /// with the nullable id.
        /// </summary>
        public int? ValuationId { get; set; }
        public bool HasValuation { get; set; }
        public bool InitialBoardOrdered { get; set; }
        public DateTime? BookExpertDate { get; set; }
        public int? BookingId { get; set; }
        public bool BookingIsConfirmed { get; set; }
        public DateTime? InstructDate { get; set; }
        public DateTime? PublishDate { get; set; }
        public DateTime? ScheduledMarketingDate { get; set; }
        public WorkflowStepType LastActionCompleted { get; set; }
        public bool ToLet { get; set; }
        public bool ComingSoon { get; set; }
        public int PropertiesCount { get; set; }
        public int ApproveListingCurrentStep { get; set; }
        public bool IsDiy { get; set; }
        /// <summary>
        /// May be null; IsDiy is a separate flag and neither creates nor requires this object.
        /// </summary>
        public PreactiveDiyViewModel DiyViewModel { get; set; }
        public RegulatoryCertificateType? RegulatoryCertificateType { get; set; }
        public bool RegulatoryCertificateIsOrdered { get; set; }
        public bool RegulatoryCertificateIsBeingValidated { get; set; }
        public bool IsSalesContractAvailable { get; set; }
        public string PageToDisplay { get; set; }
        public IanaTimeZone PropertyTimeZone { get; set; }
        public bool IsInstantInstruct { get; set; }
        public string RateSetterRedirectUri { get; set; }
        public bool HasOwnershipStatus { get; set; }
    }

    /// <summary>
    /// Three independent validation flags, all false by default.
    /// </summary>
    public class PreactiveDiyViewModel
    {
        public bool TitleDeedValidated { get; set; }
        public bool IdValidated { get; set; }
        public bool AdvertPhotosValidated { get; set; }
    }
}
