/*
 * Popup view model with review and cancel commands, each built through
 * RateLimitCommandWrapper.Create. Reviewing closes the popup first, then calls SubmitReview on the
 * review controller. The controller is taken from the IoC container by the parameterless
 * constructor or injected by the other.
 */
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Review.Views;
using Dranono.Mobile.Services.Common.Services.Interfaces;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core.Review.ViewModels
{
    public class ReviewPopupViewModel : BasePopupViewModel
    {
        private readonly IReviewController _reviewController;

        public ICommand ReviewCommand { get; set; }

        public ICommand CancelReviewCommand { get; set; }

        public ReviewType ReviewType { get; set; }

        /// <summary>
        /// Resolves the controller from the global container when nothing is injected.
        /// </summary>
        public ReviewPopupViewModel()
        {
            _reviewController = IoC.Container.Get<IReviewController>();
            SetupCommands();
        }

        public ReviewPopupViewModel(IReviewController reviewController)
        {
            _reviewController = reviewController;
            SetupCommands();
        }

        private void SetupCommands()
        {
            ReviewCommand = Services.Common.Helpers.RateLimitCommandWrapper.Create(ProceedWithReview);
            CancelReviewCommand = Services.Common.Helpers.RateLimitCommandWrapper.Create(ClosePopup);
        }

        private void ProceedWithReview()
        {
            // The popup is closed before the review is submitted.
            ClosePopup();
            _reviewController.SubmitReview();
        }
    }
}
