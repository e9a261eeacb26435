/*
 * Viewing time slots, numbered from one so zero matches no slot.
 */
namespace Dranono.Mobile.Services
{
    public enum ViewingSlot { AM = 1, PM = 2, AllDay = 3 }
}
