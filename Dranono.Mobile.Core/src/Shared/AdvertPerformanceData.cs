using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Shared
{
    /// <summary>
    /// The advert performance graph: three lines over the days on the x axis. Positions run from 0
    /// to 1 across the graph.
    /// </summary>
    public class AdvertPerformanceData
    {
        public IList<AdvertPerformanceLinePoint> SearchesLine { get; set; }
        public IList<AdvertPerformanceLinePoint> ViewsLine { get; set; }
        public IList<AdvertPerformanceLinePoint> ViewingsLine { get; set; }
        public List<AdvertPerformanceXAxisPoint> XAxisPoints { get; set; }
        public IList<AdvertPerformanceYAxisPoint> YAxisPoints { get; set; }
    }

    public class AdvertPerformanceLinePoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public int Value { get; set; }
    }

    public class AdvertPerformanceXAxisPoint
    {
        public float Position { get; set; }
        public string Label { get; set; }
        public DateTime Date { get; set; }
    }

    public class AdvertPerformanceYAxisPoint
    {
        public float Position { get; set; }
        public string Label { get; set; }
        public int Value { get; set; }
    }
}
