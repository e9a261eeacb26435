/*
 * Adds no members and only gives the RuleUpsertedV1 fields a distinct type.
 */
namespace ELDALIA.Availability.Contract
{
    public class ValuationRuleUpsertedV1 : RuleUpsertedV1
    {
       
    }
}
