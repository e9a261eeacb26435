/*
 * Groups the tenants on an offer with the company input model, reading them from the JSON keys
 * tenants and company.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Models.Request.Tenant;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants
{
    public class TenantsOfferDetailsModel
    {
        [JsonProperty("company")]
        public CompanyOfferInputModel OfferCompany { get; set; }

        [JsonProperty("tenants")]
        public List<TenantOfferDetailModel> OfferTenants { get; set; }
    }
}
