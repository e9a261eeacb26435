/*
 * Titles numbered from 1, Mr through Prof at 7; 0 names none.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum Title
    {
        Mr = 1,
        Mrs,
        Miss,
        Ms,
        Mx,
        Dr,
        Prof,
    }
}
