/*
 * Search filter for house style; Any is 0, so an unset value reads as Any.
 */
namespace Dranono.Mobile.Services.PropertySearch.Enums
{
    public enum PropertyStyle
    {
        Any = 0,
        Detached = 1,
        SemiDetached = 2,
        Terraced = 3
    } 
}
