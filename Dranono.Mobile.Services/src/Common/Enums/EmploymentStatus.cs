/*
 * None is 0, then Employed 1 through Unemployed 6 in order.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum EmploymentStatus
    {
        None = 0,
        Employed = 1,
        SelfEmployed,
        Retired,
        Student,
        DSS,
        Unemployed
    }
}
