/*
 * Yes is 1, No is 2 and Other is 3; 0 names no option.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum PetOptions
    {
        Yes = 1,
        No,
        Other
    }
}
