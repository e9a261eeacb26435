using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Review.Views
{
    /// <summary>
    /// Review state kept as one shared instance in memory and saved as JSON under the key
    /// "PBReviewData" in the application properties.
    /// </summary>
    public class ReviewData
    {
        private const string CacheKeyName = "PBReviewData";
        private const int CompletedSearchThreshold = 12;

        private static ReviewData _instance;

        /// <summary>
        /// UTC time when a review was accepted.
        /// </summary>
        public DateTime? UtcReviewDate { get; set; }

        /// <summary>
        /// Count of number of performed searches relevant to review
        /// </summary>
        public int PerformedSearchCount { get; set; }

        public bool HasReview()
        {
            return UtcReviewDate.HasValue;
        }

        /// <summary>
        /// Check whether review period has lapsed or not and reset date property value.
        /// </summary>
        /// <param name="utcResetDate">UTC reset date.</param>
        /// <returns>True if reset performed False otherwise.</returns>
        public bool ResetDate(DateTime utcResetDate)
        {
            // Example: a review on 5 May with a reset date of 5 May clears it, and the same review
            // with a reset date of 4 May is kept.
            if (UtcReviewDate.HasValue && DateTime.Compare(UtcReviewDate.Value.Date, utcResetDate.Date) <= 0)
            {
                UtcReviewDate = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reset performed search count to zero.
        /// </summary>
        public void ResetPerformedSearchCount()
        {
            PerformedSearchCount = 0;
        }

        /// <summary>
        /// Get review data from caching storage.
        /// </summary>
        /// <returns>ReviewData.</returns>
        public static ReviewData GetReviewData()
        {
            // After the first load the cached instance is always returned, so changes to stored
            // properties made elsewhere are never reread.
            if (_instance != null)
            {
                return _instance;
            }

            if (Application.Current.Properties.ContainsKey(CacheKeyName) == true)
            {
                // The stored value must be a string. If it is missing or not a string,
                // DeserializeObject gets null.
                _instance = JsonConvert.DeserializeObject<ReviewData>(
                    Application.Current.Properties[CacheKeyName] as string, 
                    new JsonSerializerSettings()
                        { NullValueHandling = NullValueHandling.Ignore, DateFormatHandling = DateFormatHandling.IsoDateFormat });
            }
            else
            {
                _instance = new ReviewData() { UtcReviewDate = null, PerformedSearchCount = 0 };
            }

            return _instance;
        }

        /// <summary>
        /// Reliably stores the current object.
        /// </summary>
        public static void SaveReviewData()
        {
            if (_instance != null)
            {
                var reviewData = JsonConvert.SerializeObject(
                    _instance,
                    new JsonSerializerSettings()
                        { NullValueHandling = NullValueHandling.Ignore, DateFormatHandling = DateFormatHandling.IsoDateFormat, Formatting = Formatting.None });

                if (Application.Current.Properties.ContainsKey(CacheKeyName) == true)
                {
                    Application.Current.Properties[CacheKeyName] = reviewData;
                }
                else
                {
                    Application.Current.Properties.Add(CacheKeyName, reviewData);
                }

                // The save runs in the background and is not awaited, so it may not have finished
                // when this method returns, and any error is not seen here.
                Task.Run(async () => await Application.Current.SavePropertiesAsync()).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Check whether threshold of performed searches has been reached. If so, count is reset to zero.
        /// </summary>
        /// <returns>True if searches threshold reached False otherwise.</returns>
        public bool CompletedSearchesThresholdLapsed()
        {
            if (this.PerformedSearchCount >= CompletedSearchThreshold)
            {
                ResetPerformedSearchCount();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Increment performed searches count.
        /// </summary>
        public void SearchPerformed()
        {
            this.PerformedSearchCount++;
        }

        public void Save()
        {
            SaveReviewData();
        }
    }
}
