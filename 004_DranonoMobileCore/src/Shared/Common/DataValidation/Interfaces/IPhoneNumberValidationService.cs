using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Shared.Common.DataValidation.Interfaces
{
    public interface IPhoneNumberValidationService
    {
        Task<bool> ValidatePhoneNumber(string number);

        /// <summary>
        /// The contact type of a number, as the profile stores it ("Mobile" or "Home").
        /// </summary>
        string GetNumberType(string number);
    }

    /// <summary>
    /// A phone validator that can also check a number suits a contact type.
    /// </summary>
    public interface ICanValidateNumberType
    {
        bool ValidatePhoneNumberType(string number, ContactNumberType type);
    }

    public interface IPostcodeValidatorService
    {
        bool ValidatePostCode(string postcode);
    }
}
