/*
 * Three electrical inspection choices numbered from 1, so 0 matches none.
 */
namespace Dranono.Mobile.Services.Offers.Enums
{
    public enum ElectricalInspectionOption
    {
        AuthoriseDranonoToArrange = 1,
        WillSupplyElectricalConditionReport = 2,
        NoRequirement = 3
    }
}
