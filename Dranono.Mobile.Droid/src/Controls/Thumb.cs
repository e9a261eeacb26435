/*
 * Enum with two values, Upper and Lower, naming a thumb.
 */
namespace Dranono.Mobile.Droid.Controls
{
    public enum Thumb
    {
        Upper,
        Lower
    }
}
