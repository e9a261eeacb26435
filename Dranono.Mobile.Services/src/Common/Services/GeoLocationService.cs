using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Http.Extensions;
using Dranono.Mobile.Services.Common.Http.Options;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.Common.Services.Exceptions;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Refit;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Common.Services
{
    /// <summary>
    /// Reads device location through Xamarin.Essentials and converts it to Coordinate.
    /// </summary>
    public class GeoLocationService : IGeoLocationService
    {
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public const string DefaultErrorMessage =
            "Error. Unable to get valid location from device";

        public async Task<Coordinate> GetLastKnownLocationAsync()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                // With no cached fix the result is null, not an exception.
                return location == null ? null : new Coordinate {Lat = location.Latitude, Lng = location.Longitude};
            }
            catch (Exception e)
            {
                // Every platform failure, including permission and cancellation, is wrapped, so
                // callers catch only GeolocationException.
                throw new GeolocationException(DefaultErrorMessage, e);
            }
        }

        /// <summary>
        /// Possible Exceptions:
        /// FeatureNotSupportedException: device hardware not capable of geolocation 
        /// FeatureNotEnabledException: user has to turn features or GPS on
        /// PermissionException: user has to allow us to use gps (should internally be handle by permission plugin cross gateway)
        /// OperationCanceledException: occurs when a user navigates away from the page that this call is relying upon
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public async Task<Coordinate> GetLocationAsync(TimeSpan timeout)
        {
            try
            {
                // On timeout Essentials may return null instead of throwing, which gives a null
                // coordinate.
                var location = await Geolocation.GetLocationAsync(new GeolocationRequest
                {
                    DesiredAccuracy = GeolocationAccuracy.Default,
                    Timeout = timeout
                });

                return location == null ? null : new Coordinate {Lat = location.Latitude, Lng = location.Longitude};
            }
            catch (Exception e)
            {
                throw new GeolocationException(DefaultErrorMessage, e);
            }
        }

        public async Task<Coordinate> GetLocationAsync()
        {
            try
            {
                var location = await Geolocation.GetLocationAsync();

                return location == null ? null : new Coordinate {Lat = location.Latitude, Lng = location.Longitude};
            }
            catch (Exception e)
            {
                throw new GeolocationException(DefaultErrorMessage, e);
            }
        }
    }
}
