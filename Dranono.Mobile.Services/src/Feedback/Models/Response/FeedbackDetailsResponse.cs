/*
 * Lookup tables from an integer rating to its text for each category and for the score titles.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Feedback.Models.Response
{
    public class FeedbackDetailsResponse
    {
        public Dictionary<int, string> PresentationDetails { get; set; }
        public Dictionary<int, string> SuitabilityDetails { get; set; }
        public Dictionary<int, string> PriceDetails { get; set; }
        public Dictionary<int, string> ScoreTitles { get; set; }
    }

}
