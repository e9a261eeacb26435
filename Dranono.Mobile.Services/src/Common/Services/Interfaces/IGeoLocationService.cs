/*
 * Gets a device coordinate asynchronously, with a default or caller-given timeout, or returns the
 * last known one.
 */
using System;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.Common.Services.Interfaces
{
    public interface IGeoLocationService
    {
        Task<Coordinate> GetLocationAsync();
        Task<Coordinate> GetLocationAsync(TimeSpan timeout);
        Task<Coordinate> GetLastKnownLocationAsync();
    }
}
