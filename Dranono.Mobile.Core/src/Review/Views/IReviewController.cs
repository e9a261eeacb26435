/*
 * Declares requesting a review by ReviewType, submitting it, and resetting it from a UTC DateTime.
 */
using System;

namespace Dranono.Mobile.Core.Review.Views
{
    public interface IReviewController
    {
        void RequestReview(ReviewType type);
        void SubmitReview();
        void ResetReview(DateTime utcResetDateTime);
    }
}
