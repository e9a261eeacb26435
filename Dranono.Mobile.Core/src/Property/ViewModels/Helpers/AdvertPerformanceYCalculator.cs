/*
 * Builds an advert-performance Y axis with marks at 0, 10 and each power of ten up to the first
 * that reaches the maximum. The marks are spaced evenly from position 1 down to 0, and values are
 * placed by interpolating between neighbouring marks. The constructor fills AxisPoints, which
 * CalculatePoint reads.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Shared;

namespace Dranono.Mobile.Core.Property.ViewModels.Helpers
{
	public class AdvertPerformanceYCalculator
	{
	    private readonly int _maxValue;

		public AdvertPerformanceYCalculator(int maxValue)
		{
			_maxValue = maxValue;
			CalculateAxisPoints();
		}

		public IList<AdvertPerformanceYAxisPoint> AxisPoints { get; private set; }

		private void CalculateAxisPoints()
		{
			var points = new List<AdvertPerformanceYAxisPoint>
			{
				new AdvertPerformanceYAxisPoint {Label = GetLabel(0), Value = 0},
				new AdvertPerformanceYAxisPoint {Label = GetLabel(10), Value = 10}
			};

			var i = 10;
			// A maxValue of 500 gives marks 0, 10, 100 and 1000, while 10 or less keeps only 0 and
			// 10.
			while (i < _maxValue)
			{
				i = i * 10;
				points.Add(new AdvertPerformanceYAxisPoint {Label = GetLabel(i), Value = i});
			}

			// Spacing is even per mark, not per value, so four marks sit at 1, 2/3, 1/3 and about
			// 0.
			var increment = (float) 1 / (points.Count - 1);
            var position = 1f;
                
		    foreach (var advertPerformanceYAxisPoint in points)
		    {
		        advertPerformanceYAxisPoint.Position = position;
		        position -= increment;
		    }

            AxisPoints = points;
		}

		private string GetLabel(int value)
		{
			if (value < 1000)
				return value.ToString();

			return (value / 1000) + "K";
		}

		public float CalculatePoint(int value)
		{
			if (value <= 0)
                return AxisPoints.First().Position;

			for (var i = 0; i < AxisPoints.Count - 1; i++)
			{
				var currentAxis = AxisPoints[i];
				var nextAxis = AxisPoints[i + 1];

				if (value >= currentAxis.Value && value <= nextAxis.Value)
				{
					var valueDifference = nextAxis.Value - currentAxis.Value;
					var positionDifference = nextAxis.Position - currentAxis.Position;
					// For 55, between 10 at 2/3 and 100 at 1/3, this gives 45/90 = 0.5 and a
					// position of 0.5.
					var differenceBetweenValues = ((float)(value - currentAxis.Value) / (float)valueDifference);

					return currentAxis.Position + (differenceBetweenValues * positionDifference);
				}
			}
		    // Values above the top mark are held at the last position.
		    return AxisPoints.Last().Position;
		}
	}
}
