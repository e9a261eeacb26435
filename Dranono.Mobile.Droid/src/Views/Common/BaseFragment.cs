/*
 * Base fragments for an MvvmCross Android app. The non-generic class inflates the bound layout,
 * adopts the host activity's toolbar as the support action bar, adds a drawer toggle to the host's
 * drawer layout and records the activity for event tracking and the current-activity plugin. The
 * toggle is added in OnCreateView and removed in OnDestroyView, and the configuration and
 * activity-created callbacks reach it only when a toolbar was found. Helper methods show or hide
 * toolbar parts: logo, help button and header title. The generic subclass adds the typed view
 * model, an optional close menu item that navigates home, action bar, status bar and
 * immersive-mode control, and opening the drawer from menu views.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.AppCompat;
using MvvmCross.Platforms.Android.Views.Fragments;
using Plugin.CurrentActivity;
using Dranono.Mobile.Droid.Services;
using Dranono.Mobile.Droid.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Dranono.Mobile.Droid.Views.Common
{
    public abstract class BaseFragment : MvxFragment
    {
        /// <summary>
        /// Found in the host activity's layout during OnCreateView, and null when that layout has
        /// none; a non-null value also means _drawerToggle was built in the same call.
        /// </summary>
        protected Toolbar _toolbar;
        private MvxActionBarDrawerToggle _drawerToggle;
        /// <summary>
        /// Set by ShowHelp and cleared by HideHelp; run by HelpButtonClicked with the clicked
        /// button as its parameter.
        /// </summary>
        protected ICommand HelpCommand;

        /// <summary>
        /// Layout resource that OnCreateView inflates with binding.
        /// </summary>
        protected abstract int FragmentId { get; }

        /// <summary>
        /// A direct cast, so a host that is not an MvxActivity throws InvalidCastException here;
        /// the drawer code also casts the host to MainView.
        /// </summary>
        public MvxActivity ParentActivity
        {
            get { return (MvxActivity) Activity; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the returned view comes only from FragmentId.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated without a parent, so the container argument plays no part in the layout.
            var view = this.BindingInflate(FragmentId, null);
            ThemeUtil.ApplyLightOrDarkTheme(this.Context);

            // Looked up in the activity, not in the fragment's own view, so all fragments in one
            // activity share this toolbar.
            _toolbar = ParentActivity.FindViewById<Toolbar>(Resource.Id.toolbar);
            if (_toolbar != null)
            {
                ParentActivity.SetSupportActionBar(_toolbar);
                ParentActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

                // A new toggle is built and registered as a drawer listener each time the view is
                // created; it is removed again when the view is destroyed.
                _drawerToggle = new MvxActionBarDrawerToggle(Activity, ((MainView) ParentActivity).DrawerLayout, _toolbar,
                    Resource.String.open_drawer, Resource.String.close_drawer);
                // Closes the soft keyboard once the drawer has finished opening.
                _drawerToggle.DrawerOpened += (sender, e) =>
                {
                    ((MainView) Activity)?.HideSoftKeyboard();
                };
                ((MainView)ParentActivity).DrawerLayout.AddDrawerListener(_drawerToggle);

                _toolbar.SetTitleTextColor((int) Color.Black);
            }
            // Runs on every view creation, so the tracker and plugin follow whichever activity
            // hosts the newest fragment view.
            EventTrackerService.CurrentActivity = Activity;
            CrossCurrentActivity.Current.Init(Activity.Application);
            CrossCurrentActivity.Current.Activity = Activity;

            return view;
        }

        public override void OnDestroyView()
        {
            // The pattern check stops a non-MainView host from being cast, and the null check
            // covers views created without a toolbar.
            if (_drawerToggle != null && ParentActivity is MainView mainView)
            {
                mainView.DrawerLayout.RemoveDrawerListener(_drawerToggle);
            }
            base.OnDestroyView();
        }

        /// <summary>
        /// The base returns empty arrays for both masking lists; subclasses override them to supply
        /// view ids.
        /// </summary>
        protected virtual int[] GetViewIdsForMasking()
        {
            return new int[] { };
        }
        protected virtual int[] GetViewIdsForUnMasking()
        {
            return new int[] { };
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // A non-null toolbar means OnCreateView built the toggle, so _drawerToggle is not null
            // here.
            if (_toolbar != null)
            {
                _drawerToggle.OnConfigurationChanged(newConfig);
            }
        }

        [Obsolete]
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (_toolbar != null)
            {
                // Brings the toggle's indicator in line with the drawer's current open or closed
                // state.
                _drawerToggle.SyncState();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Hides the keyboard before the fragment leaves the screen.
            HideSoftKeyboard();
        }

        protected void SetViewTitle(string title)
        {
            if (ParentActivity?.SupportActionBar != null)
            {
                ParentActivity.SupportActionBar.Title = title;
            }
        }

        protected void HideSoftKeyboard()
        {
            var imm = (Android.Views.InputMethods.InputMethodManager) Context.GetSystemService(Android.Content.Context.InputMethodService);
            // The keyboard is hidden only while an input method is active; with no focused view,
            // the window token passed is null.
            if (imm.IsActive)
            {
                imm.HideSoftInputFromWindow(Activity.CurrentFocus?.WindowToken, 0);
            }
        }

        protected void ShowToolbarLogo()
        {
            // Both views must be found before either is changed, so the logo and the back layout
            // always change together.
            var backButtonLayout = _toolbar?.FindViewById<FrameLayout>(Resource.Id.InvisibleBackLayout);
            var toolbarLogo = _toolbar?.FindViewById<ImageView>(Resource.Id.ToolbarLogo);
            if (toolbarLogo != null && backButtonLayout != null)
            {
                toolbarLogo.Visibility = ViewStates.Visible;
                backButtonLayout.Visibility = ViewStates.Visible;
            }
        }

        protected void HideToolbarLogo()
        {
            var backButtonLayout = _toolbar?.FindViewById<FrameLayout>(Resource.Id.InvisibleBackLayout);
            var toolbarLogo = _toolbar?.FindViewById<ImageView>(Resource.Id.ToolbarLogo);
            if (toolbarLogo != null && backButtonLayout != null)
            {
                toolbarLogo.Visibility = ViewStates.Gone;
                backButtonLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Each call adds the click handler again, so two calls with no HideHelp between them run
        /// the command twice per click.
        /// </summary>
        protected void ShowHelp(ICommand helpCommand, string titleText)
        {
            var backButtonLayout = _toolbar?.FindViewById<FrameLayout>(Resource.Id.InvisibleBackLayout);
            var helpButton = _toolbar?.FindViewById<ImageButton>(Resource.Id.helpButton);
            var headerTitle = _toolbar?.FindViewById<TextView>(Resource.Id.headerTitle);
            if (backButtonLayout != null && helpButton != null && headerTitle != null)
            {
                HelpCommand = helpCommand;
                backButtonLayout.Visibility = ViewStates.Visible;
                helpButton.Visibility = ViewStates.Visible;
                helpButton.Click += HelpButtonClicked;

                headerTitle.Visibility = ViewStates.Visible;
                headerTitle.Text = titleText;
            }
        }

        private void HelpButtonClicked(object sender, EventArgs e)
        {
            HelpCommand?.Execute(sender);
        }

        /// <summary>
        /// Removes the handler that ShowHelp added and drops the command. The header stays visible
        /// but empty, unlike the button and back layout.
        /// </summary>
        protected void HideHelp()
        {
            var backButtonLayout = _toolbar?.FindViewById<FrameLayout>(Resource.Id.InvisibleBackLayout);
            var helpButton = _toolbar?.FindViewById<ImageButton>(Resource.Id.helpButton);
            var headerTitle = _toolbar?.FindViewById<TextView>(Resource.Id.headerTitle);
            if (backButtonLayout != null && helpButton != null && headerTitle != null)
            {
                helpButton.Visibility = ViewStates.Gone;
                backButtonLayout.Visibility = ViewStates.Gone;
                helpButton.Click -= HelpButtonClicked;
                HelpCommand = null;

                headerTitle.Visibility = ViewStates.Visible;
                headerTitle.Text = string.Empty;
            }
        }

        /// <summary>
        /// The resource is a string holding a color, for example "#FF0000" gives opaque red;
        /// Color.ParseColor throws on text it cannot read.
        /// </summary>
        protected Color GetColorFromResource(int colorId)
        {
            return Color.ParseColor(Resources.GetString(colorId));
        }
    }

    public abstract class BaseFragment<TViewModel> : BaseFragment
        where TViewModel : Core.Common.ViewModels.Base.NativeBaseViewModel
    {
        /// <summary>
        /// Off until ShowCloseButton runs; it controls both the menu inflation and the item
        /// handling below.
        /// </summary>
        bool _showRightButton { get; set; }

        protected void ShowCloseButton()
        {
            _showRightButton = true;
            HasOptionsMenu = true;
            // Invalidating the menu makes the system call OnCreateOptionsMenu again, which now
            // inflates the close item.
            Activity.InvalidateOptionsMenu();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            if (_showRightButton == true)
            {
                inflater.Inflate(Resource.Menu.walktrough_fragment_close_menu, menu);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // While the flag is off, every item returns false, including home/up, and none reaches
            // the base handler.
            if (_showRightButton)
            {
                switch (item.ItemId)
                {
                    case Resource.Id.walktrough_close:
                        ViewModel.NavigateToHomeCommand.Execute();
                        return true;
                }

                return base.OnOptionsItemSelected(item);
            }

            return false;
        }

        public TViewModel ViewModel
        {
            // The cast throws if the bound view model is not a TViewModel.
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected void HideActionBar()
        {
            if (ParentActivity?.SupportActionBar != null)
            {
                ParentActivity.SupportActionBar.Hide();
                // The AppBar view is hidden along with the action bar so that it leaves no empty
                // space.
                ParentActivity.FindViewById(Resource.Id.AppBar).Visibility = ViewStates.Gone;
            }
        }

        protected void ShowActionBar()
        {
            if (ParentActivity?.SupportActionBar != null)
            {
                ParentActivity.SupportActionBar.Show();
                ParentActivity.FindViewById(Resource.Id.AppBar).Visibility = ViewStates.Visible;
            }
        }

        protected void SetStatusBarColor(int colorResource)
        {
            // Level 21 is the first Android version with Window.SetStatusBarColor; older devices
            // keep their current color.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                var window = Activity.Window;
                window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                // colorResource is a color resource id, resolved through ContextCompat for the
                // fragment's context.
                window.SetStatusBarColor(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Context, colorResource)));
            }
        }

        protected void SetImmersiveMode(bool immersiveMode)
        {
            // The content stays laid out inside the system bars, so hiding them does not move the
            // views.
            WindowCompat.SetDecorFitsSystemWindows(Activity.Window, true);
            var windowInsetsController = new WindowInsetsControllerCompat(Activity.Window, Activity.Window.DecorView);
            //Configure the behavior of the hidden system bars
            windowInsetsController.SystemBarsBehavior = WindowInsetsControllerCompat.BehaviorShowTransientBarsBySwipe;

            if (immersiveMode)
            {
                windowInsetsController.Hide(WindowInsetsCompat.Type.SystemBars());
                return;
            }

            windowInsetsController.Show(WindowInsetsCompat.Type.SystemBars());
        }

        protected void SetupMenu(View view)
        {
            // Views that are not ViewGroups have no children to search, so nothing is wired.
            var viewGroup = view as ViewGroup;
            if (viewGroup != null)
            {
                // Each call adds another handler, so calling it twice on the same view opens the
                // drawer twice per tap.
                foreach (var menuView in GetAllViewsWithId(viewGroup, Resource.Id.menu))
                {
                    menuView.Click += MenuImage_Click;
                }
            }
        }
        /// <summary>
        /// A depth-first search. It also returns matches nested inside a matching group, but it
        /// never checks viewGroup itself.
        /// </summary>
        IEnumerable<View> GetAllViewsWithId(ViewGroup viewGroup, int id)
        {
            var result = new List<View>();

            for (int i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);

                if (child.Id == id)
                    result.Add(child);
                if (child is ViewGroup c)
                    result.AddRange(GetAllViewsWithId(c, id));
            }

            return result;
        }
        void MenuImage_Click(object sender, EventArgs e)
        {
            // Opens the drawer from the left edge; other hosts ignore the tap.
            if(ParentActivity is MainView parentView)
            {
                parentView.DrawerLayout.OpenDrawer((int)GravityFlags.Left);
            }
        }
    }
}
