/*
 * Shows a list of availability rules that conflict with a diary entry and lets the user delete
 * them one at a time. The caller sets AvailabilityDiaryConflicts before Initialize runs. LoadData
 * then fills Items in three fixed groups: repeated, one-off and open day. Within each group the
 * rules are sorted by DateFrom, and only the first row carries the group heading. A confirmed,
 * successful delete moves that heading to the next row when needed and removes the row. The view
 * model then navigates back with the deleted rule's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.Diary.Services;
using Dranono.Mobile.Services.Diary.Services.Interfaces;
using MvvmCross.Commands;

namespace Dranono.Mobile.Core.Diary.ViewModels
{
    /// <summary>
    /// Items is a flat list in which a non-empty GroupTitle marks the start of a group. Rows after
    /// the first in a group have no title.
    /// </summary>
    public class AvailabilityDiaryConflictsViewModel : NativeBaseViewModel
    {
        private readonly IDiaryService _diaryService;

        /// <summary>
        /// Input supplied by the navigating caller. If it is still null at Initialize, Items stays
        /// empty.
        /// </summary>
        public List<DiaryRule> AvailabilityDiaryConflicts { get; set; }
        /// <summary>
        /// Set only after the service reports success. The finally block reads it to decide whether
        /// to navigate back and show the success toast.
        /// </summary>
        private DiaryRule DeletedItem { get; set; }

        private List<AvailabilityListItemViewModel> _items;

        public List<AvailabilityListItemViewModel> Items
        {
            get => _items;
            set => RaiseAndUpdate(ref _items, value);
        }

        /// <summary>
        /// The getter builds a new command instance on every read. Each row also receives
        /// DeleteAvailability directly, so rows delete through the same method.
        /// </summary>
        public IMvxAsyncCommand<AvailabilityListItemViewModel> DeleteAvailabilityCommand =>
            new MvxAsyncCommand<AvailabilityListItemViewModel>(DeleteAvailability);

        public AvailabilityDiaryConflictsViewModel(IDiaryService diaryService)
        {
            _diaryService = diaryService;
            PageTitle = "Your availability";
            Items = new List<AvailabilityListItemViewModel>();
        }

        public override void ViewAppeared()
        {
            // Recorded every time the view appears, not just once per load.
            _eventTrackerService.TrackEvent("AvailabilityEnteredConflicts");
        }

        public override async Task Initialize()
        {
            // LoadData is synchronous. The awaited completed task only satisfies the async
            // signature.
            LoadData();
            await Task.FromResult(true);
        }

        private void LoadData()
        {
            if (AvailabilityDiaryConflicts == null)
            {
                return;
            }

            // The call order fixes the group order on screen. Rules of any other availability type
            // are not shown.
            LoadGroupedItems(
                AvailabilityDiaryConflicts.Where(x => x.GetAvailabilityType() == AvailabilityTypes.RecurringSchedule),
                "Repeated:");
            LoadGroupedItems(
                AvailabilityDiaryConflicts.Where(x => x.GetAvailabilityType() == AvailabilityTypes.TimeBlock),
                "One-off:");
            LoadGroupedItems(
                AvailabilityDiaryConflicts.Where(x => x.GetAvailabilityType() == AvailabilityTypes.OpenDay),
                "Open day:");
        }

        /// <summary>
        /// Appends the given rules to Items without clearing it. An empty sequence adds nothing and
        /// sets no title.
        /// </summary>
        private void LoadGroupedItems(IEnumerable<DiaryRule> availabilityItems, string groupTitle)
        {
            if (availabilityItems == null)
            {
                return;
            }

            // Sorting by DateFrom happens within the group only, so groups never interleave.
            var itemViewModels = availabilityItems.OrderBy(x => x.DateFrom)
                .Select(x => new AvailabilityListItemViewModel(x, null, DeleteAvailability))
                .ToList();

            // For example, two repeated rules dated 3 May and 1 May produce rows [1 May
            // "Repeated:", 3 May ""].
            var firstItem = itemViewModels.FirstOrDefault();
            if (firstItem != null)
            {
                firstItem.GroupTitle = groupTitle;
            }

            foreach (var item in itemViewModels)
            {
                Items.Add(item);
            }
        }

        private async Task DeleteAvailability(AvailabilityListItemViewModel item)
        {
            var areYouSure =
                await _messageDialog.ConfirmAsync("Are you sure?", "Delete Availability", "Yes", "No");
            if (!areYouSure)
            {
                return;
            }

            try
            {
                _messageDialog.ShowLoadingDialog("Processing...");
                // Only a success status changes the list. A failure status still reaches the
                // publish call below, but it leaves DeletedItem null, so no navigation or success
                // toast follows.
                var result = await _diaryService.DeleteAvailabilityRule(DiaryServiceOptionsHelper.UserTaskJson, item.RuleId);
                if (result.IsSuccessStatusCode)
                {
                    // Must run before Remove, because it needs the deleted row's index to find its
                    // successor.
                    AssignGroupTitleToNextAvailableItem(item);
                    DeletedItem = item.DiaryRuleItem;
                    Items.Remove(item);
                    _eventTrackerService.TrackEvent("ConflictDiaryDeletedAvailability");
                }

                // Published after any response that does not throw, whether or not the delete
                // succeeded.
                _appMessagingCenter.PublishDiaryEventDeletedMessage(this);
            }
            catch (Exception ex)
            {
                _eventTrackerService.TrackException(ex, null);
                _messageDialog.ShowToast("Something went wrong");
            }
            finally
            {
                if (DeletedItem != null)
                {
                    // Navigation back happens before the loading dialog is hidden. The success
                    // toast is shown afterwards.
                    await NavigateBackWithResult(DeletedItem.Id);
                }
                _messageDialog.HideLoadingDialog();
                if (DeletedItem != null)
                {
                    _messageDialog.ShowToast("Availability deleted");
                }
            }
        }

        /// <summary>
        /// We need to add group title to next available item, if it's in the same group
        /// This is because the item being deleted here would have had the group title
        /// </summary>
        /// <param name="item">The item being deleted</param>
        private void AssignGroupTitleToNextAvailableItem(AvailabilityListItemViewModel item)
        {
            if (!string.IsNullOrEmpty(item.GroupTitle))
            {
                // Example: Items [A "Repeated:", B "", C "One-off:"]. Deleting A gives B
                // "Repeated:". If A were the only repeated rule, C already has a title and is left
                // alone.
                var itemIndex = Items.IndexOf(item);
                var nextIndex = itemIndex + 1;
                var nextItem = Items.Count > nextIndex ? Items.ElementAt(nextIndex) : null;
                if (nextItem != null && string.IsNullOrEmpty(nextItem.GroupTitle))
                {
                    nextItem.GroupTitle = item.GroupTitle;
                    // Removes and reinserts the same object at the same index, so the order and
                    // count of Items are unchanged.
                    Items.RemoveAt(nextIndex);
                    Items.Insert(nextIndex, nextItem);
                }
            }
        }
    }
}
