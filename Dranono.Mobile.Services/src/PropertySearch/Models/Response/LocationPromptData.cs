/*
 * Carries a resolved location prompt: its name, centre point and a viewport given by two opposite
 * corners. ToBoundingBox expands those two corners into the four corners a BoundingBox holds.
 */
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{
    public class LocationPromptData
    {
        public string location { get; set; }

        public Coordinate centreCoordinates { get; set; }

        public PbViewPort viewport { get; set; }

        public class PbViewPort
        {
            public Coordinate NorthWest { get; set; }
            public Coordinate SouthEast { get; set; } 

            public BoundingBox ToBoundingBox()
            {
                // The missing corners mix the two given ones: north-east takes the north-west
                // latitude and south-east longitude, and south-west the reverse; e.g. NW (52, -1)
                // and SE (51, 0) give NE (52, 0) and SW (51, -1).
                var northeast = new Coordinate {Lat = NorthWest.Lat, Lng = SouthEast.Lng};
                var southeast = new Coordinate {Lat = SouthEast.Lat, Lng = SouthEast.Lng};
                var southwest = new Coordinate {Lat = SouthEast.Lat, Lng = NorthWest.Lng};
                var northwest = new Coordinate {Lat = NorthWest.Lat, Lng = NorthWest.Lng};

                return new BoundingBox
                {
                    NorthEast = northeast,
                    SouthEast = southeast,
                    SouthWest = southwest,
                    NorthWest = northwest
                };
            }
        }
    }
}
