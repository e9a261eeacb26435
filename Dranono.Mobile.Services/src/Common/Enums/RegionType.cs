/*
 * Two region enums with the same leading names but different numbering. One counts 0 to 13, the
 * other gives each region its own bit.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// England is 0 here but 1 in RegionType, and Wales is 2 here but 4 there, so casting between
    /// the two types mismatches regions.
    /// </summary>
    public enum RegionTypeV2
    {
        England = 0,
        Scotland,
        Wales,
        NorthernIreland,
        
        Queensland,
        Victoria,
        NewSouthWales,
        WesternAustralia,
        SouthAustralia,

        California,
        NewYork,
        Connecticut,
        NewJersey,
        Pennsylvania,
    }

    /// <summary>
    /// Values combine with |; for example, England | Wales is 1 | 4 = 5. There is no Flags
    /// attribute, so ToString on 5 gives "5". NotInRegion, 0, means no bit is set.
    /// </summary>
    public enum RegionType
    {
        /// <summary>
        /// No region bit set.
        /// </summary>
        NotInRegion = 0,
        England = 1 << 0,
        Scotland = 1 << 1,
        Wales = 1 << 2,
        NorthernIreland = 1 << 3,

        Queensland = 1 << 4,
        Victoria = 1 << 5,
        NewSouthWales = 1 << 6,
        WesternAustralia = 1 << 7,
        SouthAustralia = 1 << 8,

        California = 1 << 9,
        NewYork = 1 << 10,
        Connecticut = 1 << 11,
        NewJersey = 1 << 12,
        Pennsylvania = 1 << 13,

        Arizona = 1 << 14,
        Nevada = 1 << 15,

        NewZealand = 1 << 16,
        Florida = 1 << 17
    }
}
