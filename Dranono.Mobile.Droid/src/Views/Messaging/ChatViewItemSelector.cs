/*
 * Picks the row layout for each chat list item. Messages the user sent use the outgoing layout,
 * and all other messages use the incoming one. Any other item falls back to ItemTemplateId.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Droid.Resources;

namespace Dranono.Mobile.Droid.Views.Messaging
{
    public class ChatViewItemSelector : IMvxTemplateSelector
    {
        private const int OutgoingMessageItemId = 1;
        private const int IncomingMessageItemId = 2;

        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject)
        {
            if (forItemObject is MessageItemViewModel messageItem)
            {
                // IsMine chooses between the two view-type ids: true gives 1 (outgoing) and false
                // gives 2 (incoming).
                return messageItem.IsMine ? OutgoingMessageItemId : IncomingMessageItemId;
            }

            // Objects that are not messages get −1. GetItemLayoutId then maps that to
            // ItemTemplateId.
            return -1;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == OutgoingMessageItemId)
                return Resource.Layout.messaging_listitem_outgoing;

            if (fromViewType == IncomingMessageItemId)
                return Resource.Layout.messaging_listitem_incoming;

            return this.ItemTemplateId;
        }
    }
}
