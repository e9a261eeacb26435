/*
 * Pairs a property id with a nullable accompanied viewing expert id.
 */
namespace ELDALIA.Viewing.Contract
{
    public class AccompaniedViewingExpertUpdatedV1
    {
        public int PropertyId { get; set; }
        public System.Guid? AccompaniedViewingExpertId { get; set; }
    }
}
