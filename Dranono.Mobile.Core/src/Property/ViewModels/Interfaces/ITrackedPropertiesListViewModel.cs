/*
 * Declares a two-tab list view model contract: the tracked list and the interest-noted list each
 * have their own PageState, refreshing flag and selected flag, and a single
 * TrackedPropertyCategory is shared between them. WatchProperty pairs a property name with an
 * Action, and ClearWatchers takes no arguments.
 */
using System;
using System.Linq.Expressions;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core.Property.ViewModels.Interfaces
{
    public interface ITrackedPropertiesListViewModel
    {
        PageState TrackedPropertiesTabState { get; set; }
        PageState InterestNotedPropertiesTabState { get; set; }

        bool IsTrackedPropertiesRefreshing { get; set; }
        bool IsInterestNotedPropertiesRefreshing { get; set; }

        bool IsTrackedPropertiesSelected { get; set; }
        bool IsInterestNotedPropertiesSelected { get; set; }
        TrackedPropertyCategory SelectedCategory { get; set; }

        void OnPageAppearing();
        void ClearWatchers();
        void WatchProperty(string propertyName, Action action);

    }

    /// <summary>
    /// Adds RangeSupportObservableCollection lists and item selection; TItem must be a reference
    /// type, so null is a valid SelectedItem value.
    /// </summary>
    public interface ITrackedPropertiesListViewModel<TItem>: ITrackedPropertiesListViewModel where TItem : class
    {
        RangeSupportObservableCollection<TItem> ListItemsTrackedProperties { get; set; }
        RangeSupportObservableCollection<TItem> ListItemsInterestNotedProperties { get; set; }

        void SelectItem(TItem item);
        TItem SelectedItem { get; set; }
    }
}
