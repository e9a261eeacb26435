/*
 * Plain address returned by the service, with an Id, two address lines, town, county, postcode,
 * country and an address type string.
 */
namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class AddressResponseModel
    {
        public string AddressType { get; set; }
        public string Country { get; set; }
        public string County { get; set; }
        public int Id { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Postcode { get; set; }
        public string Town { get; set; }
    }
}
