/*
 * Carries one price change request for a property. It keeps the current and requested price and
 * qualifier side by side with the request status, the UTC creation time, an optional completion
 * time and an optional reviewer id. There are no JsonProperty attributes, so serialized names are
 * the property names as written.
 */
using System;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class PriceChangeRequestResponseModel
    {
        public int Id { get; set; }
        public int PropertyId { get; set; }
        public decimal CurrentPrice { get; set; }
        public PriceQualifier CurrentPriceQualifier { get; set; }
        public decimal RequestedPrice { get; set; }
        public PriceQualifier RequestedPriceQualifier { get; set; }
        public PriceChangeRequestStatus RequestStatus { get; set; }
        public string LpeComment { get; set; }
        public DateTime DateCreatedUtc { get; set; }
        public DateTime? DateCompletedUtc { get; set; }
        public Guid? ReviewedByPublicUserId { get; set; }
    }
}
