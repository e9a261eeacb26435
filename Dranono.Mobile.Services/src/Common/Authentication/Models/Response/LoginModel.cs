/*
 * Holds the Url and FormToken values returned by the login endpoint.
 */
namespace Dranono.Mobile.Services.Common.Authentication.Models.Response
{
    public class LoginModel
    {
        public string Url { get; set; }
        public string FormToken { get; set; }
    }
}
