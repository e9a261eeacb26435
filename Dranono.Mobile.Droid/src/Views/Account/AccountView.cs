/*
 * Android fragments for the account screens, each shown in the main content area of
 * MainViewModel's view and added to the back stack, plus a selector that picks list cell layouts
 * for consent items. Each fragment lets BaseFragment inflate its FragmentId layout, then sets the
 * toolbar title from its view model's PageTitle. The home and deletion screens also turn an HTML
 * string resource into spannable text and attach view model commands to named phrases in it. In
 * the selector, GetItemViewType gives a type number and GetItemLayoutId maps that number to a
 * layout.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Google.Android.Material.Tabs;
using AndroidX.Core.Text;
using AndroidX.Core.Widget;
using MvvmCross.DroidX.RecyclerView.ItemDecoration;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Dranono.Mobile.Core.Account.ViewModels;
using Dranono.Mobile.Core.Common.Calculation;
using Dranono.Mobile.Core.Common.Constants;
using Dranono.Mobile.Core.Common.Enums;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Droid.Resources.Adapters;
using Dranono.Mobile.Droid.Support;
using Dranono.Mobile.Droid.Utils;
using Dranono.Mobile.Droid.Views.Common;
using System;
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Contact.Models.Domain;
using FFImageLoading.Transformations;
using MvvmCross;
using Dranono.Mobile.Core.Common.Infrastructure.Caching.Interfaces;
using Dranono.Mobile.Core.Common.Infrastructure.UserSession.Interfaces;
using Dranono.Mobile.Core.Common.Constants.AnalyticConstants;
using Dranono.Mobile.Services.Analytics.Enums;

namespace Dranono.Mobile.Droid.Views.Account
{
    /// <summary>
    /// MvvmCross places this fragment in Resource.Id.main_content of MainViewModel's view, and
    /// addToBackStack lets the back button return to the previous fragment. Register gives the
    /// class the Java name the Android runtime uses to create it.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content,
        addToBackStack: true)]
    [Register("dranono.droid.views.Account.HomeView")]
    public class AccountHomeView : BaseFragment<AccountHomeViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_account_home;
        /// <summary>
        /// These phrases are passed in upper case, exactly as written here, to MakeClickableText
        /// for the rendered welcome text.
        /// </summary>
        private const string TermsOfUseText = "TERMS OF USE";
        private const string PrivacyPolicyText = "PRIVACY POLICY";

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);

            // Legacy mode is the HtmlCompat flag that separates block elements with two line
            // breaks, and the returned text carries the markup's styling as spans.
            var cookiePolicyPrivacyPolicyText =
                    HtmlCompat.FromHtml(Resources.GetString(Resource.String.account_privacypolicy_welcome),
                    HtmlCompat.FromHtmlModeLegacy);

            var textView = view.FindViewById<TextView>(Resource.Id.account_privacypolicy_text);
            // BufferType.Spannable makes the TextView keep its text as a spannable object so spans
            // can be added after it is set. If the cast below gives null, no links are added and
            // the plain text stays.
            textView.SetText(cookiePolicyPrivacyPolicyText, TextView.BufferType.Spannable);
            var spannableText = textView.TextFormatted as SpannableString;

            if (spannableText != null)
            {
                // Both phrases use the same link_blue colour, and each is tied to its own view
                // model command.
                spannableText.MakeClickableText(
                    TermsOfUseText,
                    ViewModel.ShowTermsOfUseCommand,
                    GetColorFromResource(Resource.Color.link_blue));

                spannableText.MakeClickableText(
                    PrivacyPolicyText,
                    ViewModel.ShowPrivacyPolicyCommand,
                    GetColorFromResource(Resource.Color.link_blue));

                // LinkMovementMethod makes the TextView pass taps to its link spans. It is set
                // only in this branch, where the spans were added.
                textView.MovementMethod = LinkMovementMethod.Instance;
            }
            
            return view;
        }

        /// <summary>
        /// These ids are handed to BaseFragment's masking hook: the login email and password
        /// fields, plus the security info, feature flag token, server environment, WebView version
        /// and user id views. A new array is built on every call.
        /// </summary>
        protected override int[] GetViewIdsForMasking() => new int [] {
            Resource.Id.uc_login_email,
            Resource.Id.uc_login_password,
            Resource.Id.txt_security_some_info,
            Resource.Id.security_launchdarkly_feature_flags_token,
            Resource.Id.security_server_environment,
            Resource.Id.security_webview_version,
            Resource.Id.security_user_id
        };
    }

    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content,
        addToBackStack: true)]
    [Register("dranono.droid.views.Account.EditPersonalDetails")]
    public class AccountEditPersonalDetailsView : BaseFragment<EditPersonalDetailsViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_account_edit_personal_details;

        /// <summary>
        /// This only sets the title, and all other content comes from the layout that BaseFragment
        /// inflates.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);
            return view;
        }
    }

    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content,
        addToBackStack: true)]
    [Register("dranono.droid.views.Account.RequestAccountDeletionConfirmationView")]
    public class RequestAccountDeletionConfirmationView : BaseFragment<RequestAccountDeletionConfirmationViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_account_request_deletion_confirmation;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);
            return view;
        }
    }

    [MvxFragmentPresentation(
        typeof(MainViewModel),
        Resource.Id.main_content,
        addToBackStack: true)]
    [Register("dranono.droid.views.Account.RequestAccountDeletionView")]
    public class RequestAccountDeletionView : BaseFragment<RequestAccountDeletionViewModel>
    {
        /// <summary>
        /// This phrase is in mixed case, unlike the upper-case ones on the home screen, and is
        /// passed to MakeClickableText for the deletion description.
        /// </summary>
        private const string PrivacyPolicyText = "Privacy Policy";
        protected override int FragmentId => Resource.Layout.view_account_request_deletion;
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetViewTitle(ViewModel.PageTitle);
            var requestAccountDeletionText = HtmlCompat.FromHtml(Resources.GetString(Resource.String.account_request_account_deletion_description),
                    HtmlCompat.FromHtmlModeLegacy);

            var textView = view.FindViewById<TextView>(Resource.Id.text_view_request_account_deletion_description);
            textView.SetText(requestAccountDeletionText, TextView.BufferType.Spannable);
            var spannableText = textView.TextFormatted as SpannableString;

            // This follows the same steps as the home screen: if the text did not come back as a
            // SpannableString, no link is added and no movement method is set.
            if (spannableText is not null)
            {
                spannableText.MakeClickableText(
                    PrivacyPolicyText,
                    ViewModel.ShowTermsOfUseCommand,
                    GetColorFromResource(Resource.Color.link_blue));

                textView.MovementMethod = LinkMovementMethod.Instance;
            }

            return view;
        }
    }

    /// <summary>
    /// Chooses cell layouts for the consent list, where type 2 is a title row and type 1, which is
    /// also the fallback, is a switch row.
    /// </summary>
    public class AccountPrivacyItemTemplateSelector : IMvxTemplateSelector
    {
        public int ItemTemplateId { get; set; }
        
        private const int ConsentSwitchItem = 1;
        private const int PreferencesTitleItem = 2;
        
        /// <summary>
        /// Returns 2 only for a ConsentModel whose IsTitle is true; any other ConsentModel, any
        /// other object and null give 1. For example, a title ConsentModel gives 2 and a plain
        /// string gives 1.
        /// </summary>
        public int GetItemViewType(object forItemObject)
        {
            var resourceId = ConsentSwitchItem;
            
            if (forItemObject is ConsentModel preference && preference.IsTitle)
            {
                resourceId = PreferencesTitleItem;   
            }
            else if (forItemObject is ConsentModel consent && !consent.IsTitle)
            {
                resourceId = ConsentSwitchItem;
            }
            else
            {
                resourceId = ConsentSwitchItem;
            }
            
            return resourceId;
        }

        /// <summary>
        /// Maps 1 to cell_settings_switch_item and 2 to cell_preferences_title_item. An unknown
        /// type such as 0 also gets the switch layout, so every type number yields a layout.
        /// </summary>
        public int GetItemLayoutId(int fromViewType)
        {
            switch (fromViewType)
            {
                case ConsentSwitchItem:
                    return Resource.Layout.cell_settings_switch_item;
                case PreferencesTitleItem:
                    return Resource.Layout.cell_preferences_title_item;
                default:
                    return Resource.Layout.cell_settings_switch_item;
            }
        }
    }
}
