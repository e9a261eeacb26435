/*
 * Describes the home screen header: a loading flag, a collection of header items with HasItems,
 * the user's initials and the header text. It has flags for the availability, survey and mortgage
 * prompts, and commands that open the account, an item or a prompt's target, or dismiss the
 * availability or survey prompt. ViewAppeared and Refresh drive updates. SetShowHeaderView is
 * settable, while ShowHeaderView is read-only.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Shared.Common.Helpers;

namespace Dranono.Mobile.Core
{
    public interface IHomeHeaderViewModel
    {
        void ViewAppeared();
        void Refresh();
        bool IsLoading { get; }
        RangeSupportObservableCollection<HomeHeaderItemViewModel> Items { get; }
        bool HasItems { get; }
        bool SetShowHeaderView { get; set; }
        bool ShowHeaderView { get; }
        bool ShowAvailabilityPrompt { get; }
        bool ShowSurveyPrompt { get; }
        bool ShowMortgagePrompt { get; }
        string UserInitials { get; }
        string HeaderText { get; }
        IMvxAsyncCommand NavigateToAccountCommand { get; }
        IMvxAsyncCommand<HomeHeaderItemViewModel> NavigateToItemCommand { get; }
        IMvxAsyncCommand NavigateToAvailabilityCommand { get; }
        IMvxAsyncCommand NavigateToMortgageCommand { get; }
        IMvxCommand DismissAvailabilityCommand { get; }
        IMvxAsyncCommand NavigateToSurveyCommand { get; }
        IMvxCommand DismissSurveyCommand { get; }
    }
}
