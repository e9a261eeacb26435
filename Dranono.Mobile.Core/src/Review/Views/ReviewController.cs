/*
 * Decides when to ask the user for an app review and records the outcome in the shared ReviewData
 * instance, saving it after each change. A request goes ahead only while no review date is stored
 * and, for AfterCompletedSearches, once the search counter reaches its threshold. If the native
 * requestor returns false, a ReviewPopupViewModel popup is shown instead. SubmitReview stamps the
 * review date, which blocks further requests until ResetReview clears a date that falls on or
 * before the given day.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Core.Review.ViewModels;
using Dranono.Mobile.Shared.Common.Infrastructure;

namespace Dranono.Mobile.Core.Review.Views
{
    public class ReviewController : IReviewController
    {
        private readonly IReviewRequestor _reviewRequestor;
        private readonly IStoreActivityLauncher _storeActivityLauncher;

        /// <summary>
        /// ReviewContoller handling app review requests.
        /// </summary>
        /// <param name="reviewRequestor">Native OS platform dependency</param>
        /// <param name="storeActivityLauncher">Native OS platform dependency</param>
        /// <returns>ReviewController</returns>
        public ReviewController(IReviewRequestor reviewRequestor, IStoreActivityLauncher storeActivityLauncher)
        {
            _reviewRequestor = reviewRequestor;
            _storeActivityLauncher = storeActivityLauncher;
        }

        public void RequestReview(ReviewType reviewType)
        {
            if (RequestedAccepted(reviewType))
            {
                // A false result from the native requestor leads to the in-app popup; a true
                // result needs nothing more here.
                if (!_reviewRequestor.RequestReview())
                {
                    Navigator.NavigateToPopup<ReviewPopupViewModel>(new Dictionary<string, object>() { { "ReviewType", reviewType } });
                }
            }
        }

        /// <summary>
        /// Store redirection happens before the date is stamped and saved.
        /// </summary>
        public void SubmitReview()
        {
            _storeActivityLauncher.RedirectToPbAppStorePage();
            ReviewSubmitted();
        }

        public void ResetReview(DateTime utcResetDate)
        {
            var reviewData = ReviewData.GetReviewData();
            if (reviewData.HasReview())
            {
                // Nothing is saved when the stored date is later than the reset day, or when no
                // date is stored.
                var resetDone = reviewData.ResetDate(utcResetDate);
                if (resetDone)
                {
                    reviewData.Save();
                }
            }
        }

        /// <summary>
        /// For AfterCompletedSearches each call counts one search and saves before checking. With a
        /// threshold of 12, the twelfth call returns true and the in-memory count goes back to 0.
        /// Other review types are accepted whenever no review is recorded.
        /// </summary>
        private bool RequestedAccepted(ReviewType reviewType)
        {
            var reviewData = ReviewData.GetReviewData();
            if (reviewData.HasReview())
            {
                return false;
            }

            if (reviewType == ReviewType.AfterCompletedSearches)
            {
                reviewData.SearchPerformed();
                reviewData.Save();
                return reviewData.CompletedSearchesThresholdLapsed();
            }

            return true;
        }

        private void ReviewSubmitted()
        {
            var reviewData = ReviewData.GetReviewData();
            reviewData.UtcReviewDate = System.DateTime.UtcNow;
            reviewData.Save();
        }
    }
}
