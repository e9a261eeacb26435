/*
 * Presents MvvmCross view model requests on Android in one of two ways. Xamarin.Forms pages become
 * support fragments in content_frame. View models derived from NativeBaseViewModel, unless they
 * are popups, go to the base native presentation. Every fragment manager back stack entry is named
 * by a tag: the view model type name for Forms pages, or the fragment's Java name for native
 * fragments, recorded in OnFragmentChanged. Popping to a view model and measuring stack depth both
 * work by matching that tag. For each Forms page shown, a title and toolbar items are stored under
 * its tag. After every back stack change they are put back on the action bar and menu, and entries
 * for fragments that are gone are pruned. SetBundleAndContext must run before InitForms, which
 * reads the static fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Dranono.Mobile.Core;
using Dranono.Mobile.Core.Common.Infrastructure.Navigation;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid
{
	public class PbFormsDroidPagePresenter : MvxAndroidViewPresenter, INavigationStackSupport
	{
		private readonly IMvxLog _mvxLog;

		private static Bundle Bundle;
		private static Context Context;

		public static void SetBundleAndContext(Context context, Bundle bundle)
		{
			Context = context;
			Bundle = bundle;
		}
		
		private readonly List<FragmentData> _fragmentDatas = new List<FragmentData>();
		private readonly Dictionary<Type, string> _nativeFragmentTags = new Dictionary<Type, string>();

		public PbFormsDroidPagePresenter(IEnumerable<Assembly> androidViewAssemblies, IMvxLog mvxLog) : base(androidViewAssemblies)
		{
			_mvxLog = mvxLog;

			// Each hint type is routed to its handler. Three of them pop the current fragment
			// manager's back stack, and one pops down to a view model.
			AddPresentationHintHandler<PopViewsOnNavigationStackHint>(RemoveFromNavigationStackHintHandler);
			AddPresentationHintHandler<XFPageBackHint>(XfPageBackHintHandler);
			AddPresentationHintHandler<XFCloseDialogHint>(XfCloseDialogHintHandler);
			AddPresentationHintHandler<ViewBackHint>(ViewBackHintHandler);
		}

		private Task<bool> ViewBackHintHandler(ViewBackHint hint)
		{	
			if (CurrentFragmentManager != null)
			{
				// The pop count is clamped to the stack size. For example, a hint of 5 with 3
				// entries pops 3.
				int numToPop = hint.NumberOfViews;
				if (numToPop > CurrentFragmentManager.BackStackEntryCount)
					numToPop = CurrentFragmentManager.BackStackEntryCount;
				for (int i = 0; i < numToPop; i++)
					CurrentFragmentManager.PopBackStack();

				return Task.FromResult(true);
			}
			return Task.FromResult(false);
		}
		
		private Task<bool> XfCloseDialogHintHandler(XFCloseDialogHint hint)
		{
			if (CurrentFragmentManager != null)
			{
				// PopBackStack is queued and runs asynchronously, so the stack has not yet changed
				// when true is returned.
				CurrentFragmentManager?.PopBackStack();

				return Task.FromResult(true);
			}
			return Task.FromResult(false);
		}

		private Task<bool> XfPageBackHintHandler(XFPageBackHint hint)
		{
			if (CurrentFragmentManager != null)
			{
				CurrentFragmentManager?.PopBackStack();

				return Task.FromResult(true);
			}
			return Task.FromResult(false);
		}

		private Task<bool> RemoveFromNavigationStackHintHandler(PopViewsOnNavigationStackHint hint)
		{
			var removeUntilViewModelType = hint.RemoveUntilType;
			
			var viewModelFragmentName = removeUntilViewModelType.Name;
			// Native view models are found by the fragment Java name recorded on first show. Every
			// other type, and a native type not yet shown, uses the plain type name.
			if (removeUntilViewModelType.IsSubclassOf(typeof(NativeBaseViewModel)) && _nativeFragmentTags.ContainsKey(removeUntilViewModelType))
				viewModelFragmentName = _nativeFragmentTags[removeUntilViewModelType];

			if (CurrentFragmentManager?.BackStackEntryCount > 0)
			{
				var popToFragmentBackstackIndex = IndeOfViewModelInNavigationStack(viewModelFragmentName);

				// Nothing happens when the target is absent (-1) or already on top. Flags 0 pops
				// every entry above the named one and keeps the named entry.
				if (popToFragmentBackstackIndex != -1 && popToFragmentBackstackIndex != CurrentFragmentManager.BackStackEntryCount - 1)
				{
					CurrentFragmentManager.PopBackStack(viewModelFragmentName, 0);
					Navigator.ClearCurrentRootViewModel();
					return Task.FromResult(true);
				}
			}
			return Task.FromResult(false);
		}

		private int IndeOfViewModelInNavigationStack(string viewModelFragmentName)
		{
			var popToFragmentBackstackIndex = -1;
			if (CurrentFragmentManager != null)
			{
				//Start at end of back stack as most chance of the index being here
				for (var i = CurrentFragmentManager.BackStackEntryCount - 1; i > -1; i--)
				{
					// Returns the highest index whose entry name matches, ignoring case, or -1
					// when there is no fragment manager or no match.
					var fragment = CurrentFragmentManager.GetBackStackEntryAt(i);
					if (fragment.Name.Equals(viewModelFragmentName, StringComparison.OrdinalIgnoreCase))
					{
						popToFragmentBackstackIndex = i;
						break;
					}
				}
			}
			return popToFragmentBackstackIndex;
		}

		public override async Task<bool> Show(MvxViewModelRequest request)
		{
			_mvxLog.Debug("Request to show: " + request.ViewModelType.Name);

			ClearMenuItems();

			// Forms handles any type not derived from NativeBaseViewModel, and also any type
			// derived from BasePopupViewModel. All remaining types use MvvmCross's native fragment
			// or activity presentation.
			if (!request.ViewModelType.IsSubclassOf(typeof(NativeBaseViewModel)) || request.ViewModelType.IsSubclassOf(typeof(BasePopupViewModel)))
			{
				// ShowFormsView runs synchronously, and its bool is wrapped in a completed task.
				return await Task.FromResult(ShowFormsView(request));
			}
			else
			{
				return await base.Show(request);
			}
		}

		public static void InitForms()
		{
			var assembly = typeof(AppXF).Assembly;
			// Passes the static Context and Bundle, so SetBundleAndContext must have been called
			// first or nulls are passed.
			Forms.Init(Context, Bundle, assembly);
			Application.Current = new AppXF();
		}

		protected override void OnFragmentChanged(
			FragmentTransaction fragmentTransaction,
			AndroidX.Fragment.App.Fragment fragment,
			MvxFragmentPresentationAttribute attribute,
			MvxViewModelRequest request)
		{
			// Only the first fragment shown for a view model type sets its tag. Later shows keep
			// that tag.
			if (!_nativeFragmentTags.ContainsKey(request.ViewModelType))
			{
				var tag = attribute.ViewType.FragmentJavaName();
				_nativeFragmentTags.Add(request.ViewModelType, tag);
			}
		}

		private bool ShowFormsView(MvxViewModelRequest request)
		{
			if (CurrentFragmentManager != null)
			{
				// Removing before adding keeps a single subscription, however many times Forms
				// pages are shown.
				CurrentFragmentManager.BackStackChanged -= CurrentFragmentManager_BackStackChanged;
				CurrentFragmentManager.BackStackChanged += CurrentFragmentManager_BackStackChanged;
			}

			var page = PbXfPresenterHelpers.CreatePage(request) as ContentPage;

			if (page == null)
			{
				_mvxLog.Warn("Could not resolve page for: " + request.ViewModelType.Name);
				return false;
			}

			// Both early returns happen before any transaction or stored data, so a failed show
			// leaves the stack untouched.
			if (CurrentActivity == null)
			{
				_mvxLog.Warn("Unable to determine current Activity for: " + request.ViewModelType.Name);
				return false;
			}

			if (Application.Current != null)
				Application.Current.MainPage = page;

			var viewmodel = PbXfPresenterHelpers.LoadViewModel(request);

			page.BindingContext = viewmodel;

			var fragmentManager = CurrentFragmentManager;
			var viewModelFragmentName = request.ViewModelType.Name;

			var fragment = page.CreateSupportFragment(CurrentActivity);
			// Lets the fragment take part in the options menu, which the toolbar items are put
			// into.
			fragment.HasOptionsMenu = true;

			(viewmodel as ViewModel)?.OnResetNavigationStack();

			try
			{
				// Runs queued transactions, such as pending pops, before the replace below. An
				// IllegalStateException is logged and skipped so the new page is still committed.
				fragmentManager.ExecutePendingTransactions();
			}
			catch (Java.Lang.IllegalStateException e)
			{
				_mvxLog.DebugException("Error occurred on calling ExecutePendingTransactions", e);
			}

			// The tag and the back stack name are both the type name. This is what the index
			// lookup and popping by view model match against.
			fragmentManager
				.BeginTransaction()
				.Replace(Resource.Id.content_frame, fragment, viewModelFragmentName)
				.AddToBackStack(viewModelFragmentName)
				.Commit();

			Navigator.SetCurrentPage(page);

			//Add data to fragment data store so we can use this to update the menu items and Title
			var fragmentTitle = page.Title ?? string.Empty;
			// A non-empty PageTitle on a BaseViewModel wins, then page.Title, then an empty
			// string.
			if (viewmodel is BaseViewModel baseViewModel && !string.IsNullOrEmpty(baseViewModel.PageTitle))
			{
				fragmentTitle = baseViewModel.PageTitle;
			}
			// One entry is appended per show, so several may share a tag. The back stack handler
			// uses the first match.
			_fragmentDatas.Add(new FragmentData { Tag = viewModelFragmentName, Title = fragmentTitle, ToolbarItems = page.ToolbarItems });

			return true;
		}

		private void CurrentFragmentManager_BackStackChanged(object sender, EventArgs e)
		{
			if (CurrentFragmentManager == null)
				return;
			
			// The last fragment in the manager's list is taken as the visible one, and its stored
			// title and toolbar items are applied.
			if (CurrentFragmentManager.Fragments.Count > 0)
			{
				var backstackIndex = CurrentFragmentManager.Fragments.Count - 1;
				var fragment = CurrentFragmentManager.Fragments[backstackIndex];

				var fragmentData = _fragmentDatas.FirstOrDefault(x => x.Tag == fragment.Tag);
				if (fragmentData != null)
				{
					if (CurrentActivity is MvxActivity mvxAppCompatActivity)
					{
						mvxAppCompatActivity.SupportActionBar.Title = fragmentData.Title;
					}

					AddMenuItems(fragmentData.ToolbarItems);
				}
			}

			// Pruning runs on every back stack change, even when no stored data matched.
			RemoveUnusedFragmentData();
		}

		private void RemoveUnusedFragmentData()
		{
			// Keeps data whose tag matches either a live fragment's tag or a back stack entry
			// name. Removals are collected first because the list cannot change while it is
			// enumerated.
			var unusedFragmentData = new List<FragmentData>();
			
			foreach (var fragmentData in _fragmentDatas)
			{
				var fragmentFound = false;
				for (var fragmentIndex = 0;
					fragmentIndex < CurrentFragmentManager.Fragments.Count;
					fragmentIndex++)
				{
					if (CurrentFragmentManager.Fragments[fragmentIndex].Tag == fragmentData.Tag)
					{
						fragmentFound = true;
						break;
					}
				}

				for (var backStackEntryIndex = 0;
					backStackEntryIndex < CurrentFragmentManager.BackStackEntryCount;
					backStackEntryIndex++)
				{
					if (CurrentFragmentManager.GetBackStackEntryAt(backStackEntryIndex).Name == fragmentData.Tag)
					{
						fragmentFound = true;
						break;
					}
				}
				//If we didn't find it in the fragments or back stack entries, mark it for removal
				if (!fragmentFound)
				{
					unusedFragmentData.Add(fragmentData);
				}
			}

			//Remove the unused fragment data
			foreach (var fragmentData in unusedFragmentData)
			{
				_fragmentDatas.Remove(fragmentData);
			}
		}

		private void ClearMenuItems()
		{
			// Called at the start of every Show, so a page without stored toolbar items shows an
			// empty menu.
			if (CurrentActivity is MainView mainView)
			{
				mainView.SetMenuItems(new List<ToolbarItem>());
			}
		}

		private void AddMenuItems(IList<ToolbarItem> items)
		{
			if (CurrentActivity is MainView mainView)
			{
				mainView.SetMenuItems(items);
			}
		}

		public int IndexOfViewModelInStack(Type viewModelType)
		{
			//We need to get the fragment tag for the view model type.
			//This is not the type name for native view models on Android
			string viewModelFragmentName = viewModelType.Name;
			if (viewModelType.IsSubclassOf(typeof(NativeBaseViewModel)) && _nativeFragmentTags.ContainsKey(viewModelType))
				viewModelFragmentName = _nativeFragmentTags[viewModelType];

			// Returns -1 when the type is not on the stack or there is no fragment manager.
			return IndeOfViewModelInNavigationStack(viewModelFragmentName);
		}

		public int DepthOfNavigationStack()
		{
			// Returns 0 when there is no current fragment manager.
			return CurrentFragmentManager?.BackStackEntryCount ?? 0;
		}

		/// <summary>
		/// Holds the title and toolbar items captured when a Forms page was shown, keyed by its
		/// fragment tag.
		/// </summary>
		private class FragmentData
		{
			public string Tag { get; set; }
			public string Title { get; set; }
			public IList<ToolbarItem> ToolbarItems { get; set; }
		}
	}
}
