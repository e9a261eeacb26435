/*
 * Fee frequencies are numbered 1 to 5, so 0, the default, names none.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum AssociationFeeFrequency
    {
        Weekly = 1,
        Monthly = 2,
        Quarterly = 3,
        Annually = 4,
        Biannually =5,
    }
}
