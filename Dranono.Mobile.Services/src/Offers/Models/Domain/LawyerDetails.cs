/*
 * Holds a lawyer's firm, contact details, address and reference, plus deferred payment flags.
 * MustUseDefaultLawyer holds only when payment is deferred and the default lawyer is not unlocked;
 * IsLawyerProvided needs a positive Id and no deferred payment.
 */
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class LawyerDetails
    {
        public int Id { get; set; }

        public string Firm { get; set; }

        public LawyerAddress Address { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Telephone { get; set; }

        public string ReferenceNumber { get; set; }

        public bool IsDeferredPayment { get; set; }

        public bool HasUnlockedDefaultLawyer { get; set; }

        public PaymentMethod? DeferredPaymentMethod { get; set; }

        public bool MustUseDefaultLawyer => IsDeferredPayment && !HasUnlockedDefaultLawyer;

        public bool IsLawyerProvided => Id > 0 && !IsDeferredPayment;
    }
}
