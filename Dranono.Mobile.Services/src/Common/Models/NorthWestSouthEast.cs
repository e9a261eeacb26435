/*
 * Holds a rectangle as its north-west and south-east corners, along with the four edge values read
 * from them, and computes its centre.
 */
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.Common.Models
{
    public class NorthWestSouthEast
    {
        public NorthWestSouthEast(Coordinate northWest, Coordinate southEast)
        {
            NorthWest = northWest;
            SouthEast = southEast;
            // The edges are copied only once, here; assigning NorthWest or SouthEast later does
            // not update North, South, East or West.
            North = northWest.Lat;
            South = southEast.Lat;
            East = southEast.Lng;
            West = northWest.Lng;
        }

        public double North { get; set; }
        public double South { get; set; }
        public double East { get; set; }
        public double West { get; set; }

        public Coordinate NorthWest { get; set; }
        public Coordinate SouthEast { get; set; }

        public Coordinate ToCentreCoordinate()
        {
            // Takes the midpoint of each axis: NW (52, -1) and SE (51, 1) give (51.5, 0).
            var centreLat = ((NorthWest.Lat - SouthEast.Lat) / 2) + SouthEast.Lat;
            var centreLng = ((SouthEast.Lng - NorthWest.Lng) / 2) + NorthWest.Lng;
            return new Coordinate(centreLat, centreLng);
        }
    }
}
