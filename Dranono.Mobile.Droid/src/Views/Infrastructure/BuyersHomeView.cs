/*
 * Shows the buyers' home screen with a horizontal stories list, and lets a navigation request keep
 * it off the back stack through PresentationAttribute. The lifecycle overrides work as a pair.
 * OnResume hides the action bar and picks the status bar colour from ShowHeaderView. OnPause
 * brings the action bar back, and OnStop resets the status bar to dark purple.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Infrastructure.ViewModels;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Infrastructure
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.infrastructure.BuyersHomeView")]
    public class BuyersHomeView : BaseFragment<BuyersHomeViewModel>, IMvxOverridePresentationAttribute
    {
        protected override int FragmentId => Resource.Layout.buyershome_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            SetViewTitle(ViewModel.PageTitle);

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetupStories(view);
            SetupMenu(view);

            return view;
        }

        void SetupStories(View view)
        {
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.rv_pb_stories);
            // Horizontal orientation that is not reversed, so stories run left to right.
            var layoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
            recyclerView.SetLayoutManager(layoutManager);
        }

        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // Only the exact value NoAddToBackStack under the NavigationMode key changes the
            // presentation. In every other case null is returned, which leaves the class-level
            // attribute in effect.
            if (request.PresentationValues != null &&
                request.PresentationValues.ContainsKey("NavigationMode") &&
                request.PresentationValues["NavigationMode"] == "NoAddToBackStack")
            {
                return new MvxFragmentPresentationAttribute
                {
                    AddToBackStack = false,
                    ActivityHostViewModelType = typeof(MainViewModel),
                    FragmentContentId = Resource.Id.nav_host_fragment
                };
            }

            return null;
        }

        public override void OnResume()
        {
            base.OnResume();
            HideActionBar();

            // Dark purple when the header view is shown, white otherwise.
            if (ViewModel.ShowHeaderView)
            {
                SetStatusBarColor(Resource.Color.darkPurple);
            }
            else
            {
                SetStatusBarColor(Resource.Color.white);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            SetStatusBarColor(Resource.Color.darkPurple);
        }

        public override void OnPause()
        {
            base.OnPause();
            // While the view model reports that it is prompting for permissions, the action bar
            // stays hidden through the pause.
            if (!ViewModel.IsPromptingForPermissions)
            {
                ShowActionBar();
            }
        }
    }
}
