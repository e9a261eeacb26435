/*
 * Adds a titled event with start and end times to the device calendar.
 */
using System;

namespace Dranono.Mobile.Services.Common.Utils.Interfaces
{
    public interface IDeviceCalendar
    {
        void AddEvent(string title, string description, string location, DateTime startDateTime, DateTime endDateTime);
    }
}
