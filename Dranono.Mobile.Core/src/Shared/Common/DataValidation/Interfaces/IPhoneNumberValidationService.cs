using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Shared.Common.DataValidation.Interfaces
{
    public interface IPhoneNumberValidationService
    {
        /// <summary>
        /// Gets the validator ready before its first use.
        /// </summary>
        Task EnsureInitialisedAsync();

        Task<bool> ValidatePhoneNumber(string number);

        /// <summary>
        /// Mobile for a mobile number, otherwise Home.
        /// </summary>
        ContactNumberType GetNumberType(string number);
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
