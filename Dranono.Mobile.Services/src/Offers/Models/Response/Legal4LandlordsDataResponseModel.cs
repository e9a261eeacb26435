/*
 * Referencing data held by CompleteLettingNegotiationViewModel: student-let flag, total cost, paid
 * flag, optional application status, tenancy status and a required quantity.
 */
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class Legal4LandlordsDataResponseModel
    {
        public bool StudentLet { get; set; }
        public decimal TotalCost { get; set; }
        public bool Paid { get; set; }
        public L4LStatus? ApplicationStatus { get; set; }
        public OfferTenancyStatus TenancyStatus { get; set; }
        public int QuantityRequired { get; set; }
    }
}
