/*
 * Provides a review request that shows nothing on Android and always reports false.
 */
using Android.App;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Droid.Utils
{
    public class ReviewRequestor : IReviewRequestor
    {
        public bool RequestReview()
        {
            return false;
        }
    }
}
