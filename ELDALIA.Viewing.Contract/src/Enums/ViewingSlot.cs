/*
 * Viewing time slots numbered from 1, so a default 0 matches none.
 */
namespace ELDALIA.Viewing.Contract.Enums
{
    public enum ViewingSlot
    {
        AM = 1,
        PM = 2,
        FullDay = 3
    }
}
