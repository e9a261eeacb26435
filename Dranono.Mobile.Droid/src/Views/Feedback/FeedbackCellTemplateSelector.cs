/*
 * Maps feedback list items to one of four cell view types, then maps each type to a layout
 * resource for the MvvmCross recycler view. GetItemViewType inspects the item's view model type
 * and, for feedback items, the status of its FeedbackResponse. GetItemLayoutId turns that number
 * into a layout, so both methods depend on the same constants below.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Dranono.Mobile.Core.Feedback.ViewModels;
using Dranono.Mobile.Services.Feedback.Enums;

namespace Dranono.Mobile.Droid.Views.Feedback
{
    public class FeedbackCellTemplateSelector : IMvxTemplateSelector
    {
        /// <summary>
        /// View type numbers produced by GetItemViewType and consumed by GetItemLayoutId.
        /// </summary>
        const int PropertyDetailsCellId = 1;
        const int ProvideFeedbackCellId = 2;
        const int FeedbackItemCellId = 3;
        const int NoFeedbackCellId = 4;

        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject)
        {
            // Default cell for unmatched item types and for statuses not handled below.
            var viewType = FeedbackItemCellId;

            if (forItemObject is PropertyDetailsItemViewModel)
            {
                return PropertyDetailsCellId;
            }

            if (forItemObject is FeedbackMyPropertyItemViewModel myPropertyItem)
            {
                // A Declined response and a response without feedback both use the no-feedback
                // cell. Anything else keeps the standard feedback item cell.
                if (myPropertyItem.FeedbackResponse.Status == FeedbackStatus.Declined)
                {
                    viewType = NoFeedbackCellId;
                }
                else if (!myPropertyItem.HasFeedback)
                {
                    viewType = NoFeedbackCellId;
                }
            }
            else if (forItemObject is FeedbackGivenItemViewModel givenItem)
            {
                // Initiated gets the provide-feedback cell and Declined gets the no-feedback cell.
                // Other statuses keep the default.
                if (givenItem.FeedbackResponse.Status == FeedbackStatus.Initiated)
                {
                    viewType = ProvideFeedbackCellId;
                }
                else if (givenItem.FeedbackResponse.Status == FeedbackStatus.Declined)
                {
                    viewType = NoFeedbackCellId;
                }
            }

            return viewType;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            switch (fromViewType)
            {
                case PropertyDetailsCellId:
                    return Resource.Layout.feedback_myproperty_fragment_details_item;
                case ProvideFeedbackCellId:
                    return Resource.Layout.feedback_provide_item;
                case FeedbackItemCellId:
                    return Resource.Layout.feedback_item;
                case NoFeedbackCellId:
                    return Resource.Layout.feedback_nofeedback_item;
                // Unknown view types fall back to the standard feedback item layout.
                default:
                    return Resource.Layout.feedback_item;
            }
        }
    }
}
