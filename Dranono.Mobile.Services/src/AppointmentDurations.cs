using System;

namespace Dranono.Mobile.Services
{
    /// <summary>
    /// How long an appointment lasts.
    /// </summary>
    public static class AppointmentDurations
    {
        public static readonly TimeSpan Viewing = TimeSpan.FromMinutes(30);
    }
}
