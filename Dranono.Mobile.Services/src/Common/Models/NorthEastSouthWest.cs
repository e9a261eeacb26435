/*
 * Holds a rectangle as its north-east and south-west corners and expands it into a four-corner
 * BoundingBox.
 */
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.Common.Models
{
    public class NorthEastSouthWest
    {
        public Coordinate NorthEast { get; set; }
        public Coordinate SouthWest { get; set; }

        public BoundingBox ToBoundingBox()
        {
            // The missing corners mix the two given ones: NE (52, 1) and SW (51, -1) give SE (51,
            // 1) and NW (52, -1).
            var northEast = new Coordinate{ Lat = NorthEast.Lat, Lng = NorthEast.Lng };
            var southEast = new Coordinate { Lat = SouthWest.Lat, Lng = NorthEast.Lng };
            var southWest = new Coordinate { Lat = SouthWest.Lat, Lng = SouthWest.Lng };
            var northWest = new Coordinate { Lat = NorthEast.Lat, Lng = SouthWest.Lng };

            return new BoundingBox
            {
                NorthEast = northEast,
                SouthEast = southEast,
                SouthWest = southWest,
                NorthWest = northWest
            };
        }
    }
}
