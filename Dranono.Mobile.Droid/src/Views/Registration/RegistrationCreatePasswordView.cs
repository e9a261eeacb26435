/*
 * Shows the create password registration step and mirrors four password rules from the view model
 * as tick images. OnCreateView sets the title and the progress bar, looks up one ImageView per
 * rule, and then binds four public bool properties on the fragment to the matching view model
 * properties. Each property setter stores its value and swaps the image of its row through
 * SetTickImage, so the images change whenever the view model reports a rule change.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Dranono.Mobile.Core.Registration.ViewModels;
using Dranono.Mobile.Droid.Controls;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Resources;
using Dranono.Mobile.Droid.Views.Common;

namespace Dranono.Mobile.Droid.Views.Registration
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.nav_host_fragment, true)]
    [Register("dranono.droid.views.registration.RegistrationCreatePasswordView")]
    public class RegistrationCreatePasswordView : BaseFragment<RegistrationCreatePasswordViewModel>
    {
        /// <summary>
        /// Image views for the four rule rows, filled in OnCreateView; the property setters below
        /// dereference them, so they must be set before any binding value arrives.
        /// </summary>
        private ImageView img_PasswordAtLeast8Chars;
        private ImageView img_PasswordContainsLowerCase;
        private ImageView img_PasswordContainsUpperCase;
        private ImageView img_PasswordContainsNumber;

        /// <summary>
        /// Last values received from the bindings, returned by the property getters; the getters
        /// never read the images.
        /// </summary>
        private bool _passwordAtLeast8Chars;
        private bool _passwordContainsLowerCase;
        private bool _passwordContainsUpperCase;
        private bool _passwordContainsNumber;

        protected override int FragmentId => Resource.Layout.registration_create_password_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetViewTitle(ViewModel.PageTitle);

            var progressBarView = view.FindViewById<PurpleProgressBarView>(Resource.Id.purpleProgressBarView);
            // Passes 2 and 3, between the 1 and 3 of the registration screen and the 3 and 3 of
            // the add address screen.
            progressBarView.SetProgressBarState(2, 3);

            img_PasswordAtLeast8Chars = view.FindViewById<ImageView>(Resource.Id.img_PasswordAtLeast8Chars);
            img_PasswordContainsNumber = view.FindViewById<ImageView>(Resource.Id.img_PasswordContainsNumber);
            img_PasswordContainsLowerCase = view.FindViewById<ImageView>(Resource.Id.img_PasswordContainsLowerCase);
            img_PasswordContainsUpperCase = view.FindViewById<ImageView>(Resource.Id.img_PasswordContainsUpperCase);

            // The binding targets are properties of the fragment itself rather than of a widget,
            // which is why they are public members of this class.
            var set = this.CreateBindingSet<RegistrationCreatePasswordView, RegistrationCreatePasswordViewModel>();

            set.Bind(this).For(v => v.PasswordAtLeast8Chars).To(vm => vm.PasswordAtLeast8Chars);
            set.Bind(this).For(v => v.PasswordContainsLowerCase).To(vm => vm.PasswordContainsLowerCase);
            set.Bind(this).For(v => v.PasswordContainsUpperCase).To(vm => vm.PasswordContainsUpperCase);
            set.Bind(this).For(v => v.PasswordContainsNumber).To(vm => vm.PasswordContainsNumber);

            // Apply pushes the current view model values into the setters straight away, so the
            // image lookups above must come first or SetTickImage would receive null views.
            set.Apply();

            return view;
        }

        /// <summary>
        /// For example, when the view model reports PasswordAtLeast8Chars as true, the binding
        /// calls this setter, which stores true and shows the tick drawable on its row; false shows
        /// invalid_tick instead.
        /// </summary>
        public bool PasswordAtLeast8Chars
        {
            get => _passwordAtLeast8Chars;
            set
            {
                _passwordAtLeast8Chars = value;
                SetTickImage(img_PasswordAtLeast8Chars, value);
            }
        }

        public bool PasswordContainsLowerCase
        {
            get => _passwordContainsLowerCase;
            set
            {
                _passwordContainsLowerCase = value;
                SetTickImage(img_PasswordContainsLowerCase, value);
            }
        }

        public bool PasswordContainsUpperCase
        {
            get => _passwordContainsUpperCase;
            set
            {
                _passwordContainsUpperCase = value;
                SetTickImage(img_PasswordContainsUpperCase, value);
            }
        }

        public bool PasswordContainsNumber
        {
            get => _passwordContainsNumber;
            set
            {
                _passwordContainsNumber = value;
                SetTickImage(img_PasswordContainsNumber, value);
            }
        }

        /// <summary>
        /// Picks the tick drawable for a met rule and invalid_tick otherwise, replacing whatever
        /// image the row showed before.
        /// </summary>
        private void SetTickImage(ImageView imageView, bool isValid)
        {
            imageView.SetImageResource(isValid ? Resource.Drawable.tick : Resource.Drawable.invalid_tick);
        }
    }
}
