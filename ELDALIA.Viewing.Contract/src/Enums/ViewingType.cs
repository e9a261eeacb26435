/*
 * Viewing kinds; Preview is 0, so it is the default.
 */
namespace ELDALIA.Viewing.Contract.Enums
{
    public enum ViewingType
    {
        Preview,
        FullViewing
    }
}
