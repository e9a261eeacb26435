using System.Text.RegularExpressions;
using Dranono.Mobile.Shared.Common.DataValidation.Interfaces;

namespace Dranono.Mobile.Shared.Common.DataValidation
{
    /// <summary>
    /// A UK postcode: an outward code such as "B90", "SW1A" or "M1", optionally a space, then an
    /// inward code such as "3QR"; letter case does not matter.
    /// </summary>
    public class PostcodeValidatorService : IPostcodeValidatorService
    {
        private static readonly Regex Postcode = new Regex(@"^[A-Z]{1,2}[0-9][A-Z0-9]? ?[0-9][A-Z]{2}$", RegexOptions.IgnoreCase);

        public bool ValidatePostCode(string postcode) => postcode != null && Postcode.IsMatch(postcode.Trim());
    }
}
