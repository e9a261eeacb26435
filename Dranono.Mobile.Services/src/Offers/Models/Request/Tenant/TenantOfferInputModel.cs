/*
 * Request body for a new tenancy offer on a property: the rent amount, a comment, optional company
 * details, the tenant list and the deposit, term, break clause and move-in date. Tenants are sent
 * as the domain type TenantOfferDetailModel rather than an input type.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Offers.Models.Request.Tenant
{
    public class TenantOfferInputModel
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Company details for the offer; it may be null when no company is involved.
        /// </summary>
        [JsonProperty("company")]
        public CompanyOfferInputModel Company { get; set; }

        [JsonProperty("tenants")]
        public ICollection<TenantOfferDetailModel> Tenants { get; set; }

        [JsonProperty("deposit")]
        public int Deposit { get; set; }

        [JsonProperty("term")]
        public int Term { get; set; }

        [JsonProperty("breakClause")]
        public int BreakClause { get; set; }

        [JsonProperty("moveInDate")]
        public DateTime MoveInDate { get; set; }
    }
}
