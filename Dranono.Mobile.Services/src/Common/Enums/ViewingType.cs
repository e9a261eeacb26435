/*
 * Has two members with implicit values: Preview is 0, and therefore the default, and FullViewing
 * is 1.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum ViewingType
    {
        Preview,

        FullViewing
    }
}
