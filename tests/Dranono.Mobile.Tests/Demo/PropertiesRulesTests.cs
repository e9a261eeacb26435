using System;
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Core.Property.ViewModels.Helpers;
using Dranono.Mobile.Services;
using Xunit;

namespace Dranono.Mobile.Tests.Demo
{
    /// <summary>
    /// The advert performance graph that the performance report and advert performance screens draw.
    /// </summary>
    public class PropertiesRulesTests
    {
        private static readonly DateTime From = new DateTime(2026, 3, 2);

        private static AdvertPerformanceDateResponseModel Day(int offset, int views) =>
            new AdvertPerformanceDateResponseModel { Date = From.AddDays(offset), Views = views };

        [Fact]
        public void Graph_HasSevenDaysFromTheStart_DaysWithoutDataAtZero()
        {
            var graph = new AdvertPerformanceGraphGenerator().Generate(new List<AdvertPerformanceDateResponseModel>
            {
                Day(2, 30), Day(0, 10), Day(9, 99),
            }, From);

            Assert.Equal(new[] { 10, 0, 30, 0, 0, 0, 0 }, graph.ViewsLine.Select(p => p.Value));
            Assert.Equal(Enumerable.Range(0, 7).Select(d => From.AddDays(d)), graph.XAxisPoints.Select(p => p.Date));
            Assert.Equal(graph.XAxisPoints.Select(p => p.Position), graph.ViewsLine.Select(p => p.X));
        }

        [Fact]
        public void Graph_ScalesByPowersOfTenUpToTheLargestValue()
        {
            var graph = new AdvertPerformanceGraphGenerator().Generate(new List<AdvertPerformanceDateResponseModel>
            {
                Day(0, 55), Day(1, 500),
            }, From);

            Assert.Equal(new[] { 0, 10, 100, 1000 }, graph.YAxisPoints.Select(p => p.Value));
            Assert.Equal(new[] { "0", "10", "100", "1K" }, graph.YAxisPoints.Select(p => p.Label));
            Assert.Equal(0.5f, graph.ViewsLine[0].Y, 3);
            Assert.Equal(1f, graph.ViewsLine[2].Y, 3);
        }
    }
}
