/*
 * One chart point that pairs a category label with an integer score.
 */
namespace Dranono.Mobile.Services.Feedback.Models.Domain
{
    public class FeedbackChartData
    {
        public string Category { get; set; }
        public int Score { get; set; }
    }
}
