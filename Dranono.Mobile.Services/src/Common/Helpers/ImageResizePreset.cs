/*
 * Image resize presets with lowercase names, numbered from full as 0 through thumb as 4.
 */
namespace Dranono.Mobile.Services.Common.Helpers
{
    public enum ImageResizePreset
    {
        full,
        large,
        medium,
        small,
        thumb
    }
}
