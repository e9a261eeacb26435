/*
 * Extends the shared RuleUpsertedV1 fields with two free-form string properties.
 */
namespace ELDALIA.Availability.Contract
{
    public class BusyRuleUpsertedV1 : RuleUpsertedV1
    {
        public string ListingId { get; set; }
        public string Reason { get; set; }
    }
}
