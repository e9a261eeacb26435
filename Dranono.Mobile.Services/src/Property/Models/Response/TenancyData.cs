using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    /// <summary>
    /// Tenancy terms of a let listing as the listing detail gives them; each may be missing.
    /// </summary>
    public class TenancyData
    {
        public decimal? Deposit { get; set; }
        public RentFrequency? RentFrequency { get; set; }
        public DateTime? AvailableFrom { get; set; }
        public TaxBand? TaxBand { get; set; }
        public Furnished? Furnished { get; set; }
        public LettingTerm? LettingTerms { get; set; }
        public bool? StudentLet { get; set; }
        public bool? Shared { get; set; }
        public bool? PetsPermitted { get; set; }
        public bool? SmokersPermitted { get; set; }
    }
}
