/*
 * Holds a postal address as five free-text parts, with no validation or formatting.
 */
namespace Dranono.Mobile.Services.Common.Models.Domain
{
    public class Address
    {
        public string HouseNameNumber { get; set; }
        public string Street { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
    }
}
