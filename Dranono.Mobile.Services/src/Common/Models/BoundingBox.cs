/*
 * Holds the four corners of a map rectangle as Coordinates and converts them: IsValid needs every
 * corner to be defined, ToNorthWestSouthEast keeps only the north-west and south-east corners, and
 * ToRadiusCentreCoordinate computes the midpoint.
 */
using Dranono.Mobile.Services.Common.Models.Domain;
using NodaTime;

namespace Dranono.Mobile.Services.Common.Models
{
    public class BoundingBox
    {
        public Coordinate NorthEast { get; set; }
        public Coordinate SouthEast { get; set; }
        public Coordinate SouthWest { get; set; }
        public Coordinate NorthWest { get; set; }

        public bool IsValid()
        {
            return NorthEast.IsDefined() &&
                   SouthEast.IsDefined() &&
                   SouthWest.IsDefined() &&
                   NorthWest.IsDefined();
        }

        public NorthWestSouthEast ToNorthWestSouthEast()
        {
            return new NorthWestSouthEast(NorthWest, SouthEast);
        }

        /// <summary>
        /// Latitude is midway between NorthWest and SouthWest, and longitude is midway between
        /// SouthWest and SouthEast; e.g. NW lat 52, SW (51, -1) and SE lng 1 give (51.5, 0).
        /// </summary>
        public Coordinate ToRadiusCentreCoordinate()
        {
            var centreLat = ((NorthWest.Lat - SouthWest.Lat) / 2) + SouthWest.Lat;
            var centreLng = ((SouthEast.Lng - SouthWest.Lng) / 2) + SouthWest.Lng;
            return new Coordinate(centreLat, centreLng);
        }
    }
}
