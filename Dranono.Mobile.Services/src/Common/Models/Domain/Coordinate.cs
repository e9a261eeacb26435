/*
 * Stores a latitude and longitude pair, renders it as comma-joined text and treats it as set only
 * when both parts are non-zero.
 */
using System;

namespace Dranono.Mobile.Services.Common.Models.Domain
{
    public class Coordinate
    {
        public Coordinate()
        {
        }

        public Coordinate(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }
        public double Lng { get; set; }

        public override string ToString()
        {
            // Uses the current culture, so where the decimal separator is a comma the two numbers
            // become hard to split apart.
            return string.Format("{0},{1}", Lat, Lng);
        }

        public bool IsDefined()
        {
            // A point exactly on the equator or prime meridian, e.g. (0, 51.5), counts as
            // undefined.
            return Math.Abs(Lat) > 0 && Math.Abs(Lng) > 0;
        }
    }
}
