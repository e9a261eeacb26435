/*
 * Listing id with a HasAv flag.
 */
namespace ELDALIA.Viewing.Contract.Public.ViewModels
{
    public class ViewingParametersV1
    {
        public string ListingId { get; set; }
        public bool HasAv { get; set; }
    }
}
