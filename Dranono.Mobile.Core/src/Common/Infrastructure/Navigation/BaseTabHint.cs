/*
 * Wraps a view-model name in an MvvmCross presentation hint and maps it to a navigation tab.
 * NavigationTab works this out again on every read. It compares the name, ignoring case, with the
 * short type names of five view models in a fixed order and returns the first match, or
 * NavigationTabType.Uknown if none match.
 */
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Core.Messaging.ViewModels;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using System;

namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
	public class BaseTabHint : MvxPresentationHint
	{
		/// <summary>
		/// Passes a null bundle to the base, so the hint carries only the name.
		/// </summary>
		public BaseTabHint(string viewModelName) : base((MvxBundle)null)
		{
			ViewModelName = viewModelName;
		}

		public string ViewModelName{ get; private set; }

		public NavigationTabType NavigationTab
		{
			get
			{
				return (ToNavigationTab());
			}
		}

		NavigationTabType ToNavigationTab()
		{
			string name = ViewModelName;
			// Because of the null-conditional plus == true, a null name fails every check and ends
			// at Uknown. For example, "homeviewmodel" matches HomeViewModel and yields HomeTab.
			if (name?.Equals(typeof(HomeViewModel).Name, StringComparison.OrdinalIgnoreCase) == true)
			{
				return NavigationTabType.HomeTab;
			}
			if (name?.Equals(typeof(PropertySearchViewModel).Name, StringComparison.OrdinalIgnoreCase) == true)
			{
				return NavigationTabType.PropertySearchTab;
			}
			if (name?.Equals(typeof(NotificationsViewModel).Name, StringComparison.OrdinalIgnoreCase) == true)
			{
				return NavigationTabType.NotificationsTab;
			}
			if (name?.Equals(typeof(MenuViewModel).Name, StringComparison.OrdinalIgnoreCase) == true)
			{
				return NavigationTabType.MenuTab;
			}
			if (name?.Equals(typeof(MessagesThreadListViewModel).Name, StringComparison.OrdinalIgnoreCase) == true)
			{
				return NavigationTabType.MessagesTab;
			}

			return NavigationTabType.Uknown;
		}
	}
}
