using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Property.ViewModels.Helpers
{
    /// <summary>
    /// Generator for advert perfornance graph.
    /// </summary>
    public class AdvertPerformanceGraphGenerator
    {
        /// <summary>
        /// Generate graph with given dates.
        /// </summary>
        /// <param name="inputDates">The dates with advert performance values.</param>
        /// <param name="fromDate">Given from date.</param>
        /// <returns>The graph data.</returns>
        public AdvertPerformanceData Generate(IList<AdvertPerformanceDateResponseModel> inputDates, DateTime fromDate)
        {
            // Padding gives exactly seven days from fromDate, so the Max calls below never run on
            // an empty sequence.
            var dates = this.PadDates(inputDates, fromDate);
            // The y scale uses the largest value across all three series, so the lines share one
            // axis.
            var yCalculator = new AdvertPerformanceYCalculator(new[] { dates.Select(x => x.Searches).Max(), dates.Select(x => x.Viewings).Max(), dates.Select(x => x.Views).Max() }.Max());
            var xAxisPoints = this.GetXAxisPoints(dates.Select(x => x.Date).ToList());
            var searchLine = this.GenerateLine(dates.Select(x => x.Searches).ToList(), yCalculator, xAxisPoints);
            var viewingsLine = this.GenerateLine(dates.Select(x => x.Viewings).ToList(), yCalculator, xAxisPoints);
            var viewLine = this.GenerateLine(dates.Select(x => x.Views).ToList(), yCalculator, xAxisPoints);

            return new AdvertPerformanceData
            {
                SearchesLine = searchLine,
                ViewsLine = viewLine,
                ViewingsLine = viewingsLine,
                XAxisPoints = xAxisPoints,
                YAxisPoints = yCalculator.AxisPoints
            };
        }

        /// <summary>
        /// Make sure we aways return 7 days, if no date exists fast forward.
        /// </summary>
        /// <param name="inputDates">Dates to pad.</param>
        /// <param name="fromDate">Given from date.</param>
        /// <returns>Dates with all days included.</returns>
        private IList<AdvertPerformanceDateResponseModel> PadDates(IList<AdvertPerformanceDateResponseModel> inputDates, DateTime fromDate)
        {
            var index = 0;
            // Matched entries are removed from this copy, so a duplicate date is used only once.
            // Dates outside the seven days are dropped.
            var randomInputDates = inputDates.ToList();
            var completeDates = new List<AdvertPerformanceDateResponseModel>();
            while (completeDates.Count < 7)
            {
                var insertDate = fromDate.AddDays(index);
                var entryToInsert = new AdvertPerformanceDateResponseModel();
                // Dates must match exactly, time of day included, or that day is shown as zero.
                var existingInputEntry = randomInputDates.FirstOrDefault(x => x.Date == insertDate);

                if (existingInputEntry != null)
                {
                    entryToInsert.Date = existingInputEntry.Date;
                    entryToInsert.Searches = existingInputEntry.Searches;
                    entryToInsert.Viewings = existingInputEntry.Viewings;
                    entryToInsert.Views = existingInputEntry.Views;
                    randomInputDates.Remove(existingInputEntry);
                }
                else
                {
                    entryToInsert.Date = insertDate;
                    entryToInsert.Searches = 0;
                    entryToInsert.Viewings = 0;
                    entryToInsert.Views = 0;
                }

                index++;

                completeDates.Add(entryToInsert);
            }

            return completeDates;
        }

        /// <summary>
        /// Generate a line with given values.
        /// </summary>
        /// <param name="values">Values to produce line for.</param>
        /// <param name="yCalculator">The y value calculator.</param>
        /// <param name="xAxisPoints">The x value calculator.</param>
        /// <returns>Line points for graph.</returns>
        private IList<AdvertPerformanceLinePoint> GenerateLine(IList<int> values, AdvertPerformanceYCalculator yCalculator, List<AdvertPerformanceXAxisPoint> xAxisPoints)
        {
            var points = new List<AdvertPerformanceLinePoint>();

            // Assumes values has the same count as xAxisPoints. Both come from the same padded
            // list of seven.
            for (var index = 0; index < values.Count(); index++)
            {
                var value = values[index];
                var x = xAxisPoints[index].Position;
                var y = yCalculator.CalculatePoint(value);

                points.Add(new AdvertPerformanceLinePoint()
                {
                    X = x,
                    Y = y,
                    Value = value
                });
            }

            return points;
        }

        /// <summary>
        /// Get X Axis points for given dates.
        /// </summary>
        /// <param name="dates">Dates to get axis points of.</param>
        /// <returns>Axis points.</returns>
        private List<AdvertPerformanceXAxisPoint> GetXAxisPoints(IList<DateTime> dates)
        {
            var axisPoints = new List<AdvertPerformanceXAxisPoint>();
            var multiplyer = 1.0f / dates.Count;
            // Each point sits at the centre of its slot. For 7 dates the slot width is 1/7 ≈
            // 0.143, so the first point is at about 0.071 and the last at about 0.929.
            var initalOffset = multiplyer / 2;
            for (var index = 0; index < dates.Count; index++)
            {
                axisPoints.Add(new AdvertPerformanceXAxisPoint()
                {
                    Position = multiplyer * index + initalOffset,
                    Label = dates[index].ToString("ddd").Substring(0, 1),
                    Date = dates[index]
                });
            }

            return axisPoints;
        }
    }
}
