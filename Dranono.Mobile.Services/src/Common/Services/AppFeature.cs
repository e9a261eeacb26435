/*
 * A parameter key-or-value enum and a single yes/no feature check.
 */
namespace Dranono.Mobile.Services.Common.Services
{
    public enum FirebaseValueType
    {
        ParameterKey,
        ParameterValue
    }

    public interface IAppFeature
    {
        bool IsEnabled();
    }
}
