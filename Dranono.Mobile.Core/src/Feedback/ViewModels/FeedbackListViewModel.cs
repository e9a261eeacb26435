/*
 * Feedback screen shown only to logged-in users, with two tabs: the user's own property feedback
 * and the feedback the user has given. The first tab receives InitialPropertyId and
 * InitialFeedbackId through its data dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Infrastructure;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Feedback.ViewModels
{
    [LoginRequired]
    public class FeedbackListViewModel : NativeTabViewModel
    {
        /// <summary>
        /// The order matches the tabs built in GetTabInfo: MyProperty is 0 and FeedbackGiven is 1.
        /// </summary>
        public enum TabIndexes
        {
            MyProperty,
            FeedbackGiven,
        }
        private int _initialPropertyId;
        private int _initialFeedbackId;

        public override async Task Initialize()
        {
            PageTitle = "Feedback";
            // Awaits a completed task; there is no asynchronous work here.
            await Task.FromResult(true);
        }

        public override List<TabInfo> GetTabInfo()
        {
            // The initial ids are read when this method runs, so they must be set before the tabs
            // are built.
            return new List<TabInfo>
            {
                new TabInfo<FeedbackMyPropertyViewModel>
                {
                    Title = "My property", 
                    Data = new Dictionary<string, object>
                    {
                        { "InitialPropertyId", InitialPropertyId },
                        { "InitialFeedbackId", InitialFeedbackId },
                    },
                },
                new TabInfo<FeedbackGivenViewModel>{ Title = "Feedback I've given" },
            };
        }

        public int InitialPropertyId
        {
            get => _initialPropertyId;
            set => RaiseAndUpdate(ref _initialPropertyId, value);
        }

        public int InitialFeedbackId
        {
            get => _initialFeedbackId;
            set => RaiseAndUpdate(ref _initialFeedbackId, value);
        }
    }
}
