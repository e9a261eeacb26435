/*
 * One locality suggestion: its name plus a latitude and longitude, each nullable.
 */
namespace Dranono.Mobile.Services.Common.Models.Response
{
    public class LocalitySuggestionResponseModel
    {
        public double? Latitude { get; set; }
        public string Location { get; set; }
        public double? Longitude { get; set; }
    }
}
