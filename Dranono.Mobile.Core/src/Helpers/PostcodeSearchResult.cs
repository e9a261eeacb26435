/*
 * Plain data holder for one postcode lookup result, split into address parts, with no logic.
 */
namespace Dranono.Mobile.Core.Helpers
{
    public class PostcodeSearchResult
    {
        public string Postcode { get; set; }
        public string NameNumber { get; set; }
        public string Street { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
    }
}
