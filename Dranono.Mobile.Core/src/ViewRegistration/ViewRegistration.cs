/*
 * Maps view-model types to the page types that display them. PbXfPresenterHelpers reads it
 * directly in ResolveView, and in CreatePage when no page is found by naming convention.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Core.Common.Views;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Core.Property.ViewModels;
using Dranono.Mobile.Core.Property.Views;
using Dranono.Mobile.Core.AppFeedback.ViewModels;
using Dranono.Mobile.Core.AppFeedback.Views;
using Dranono.Mobile.Core.Review.ViewModels;
using Dranono.Mobile.Core.Review.Views;

namespace Dranono.Mobile.Core.ViewRegistration
{
    public static class ViewRegistration
    {
        /// <summary>
        /// A new dictionary is built on every call, so edits by a caller are not kept.
        /// PropertyDescriptionsViewModel maps to ListingDescriptionsView, whose name breaks the
        /// convention, so only this table finds it.
        /// </summary>
        public static Dictionary<Type, Type> GetViewModelsToViewsMapping()
        {
            return new Dictionary<Type, Type>
            {
                {typeof (ChangePriceViewModel), typeof (ChangePriceView)},
                {typeof (LoginTimeoutViewModel), typeof (LoginTimeoutView)},
                {typeof (MessageReturnViewModel), typeof (MessageReturnView)},
                {typeof (PropertyDescriptionsViewModel), typeof (ListingDescriptionsView)},
                {typeof (StreetViewContainerViewModel), typeof (StreetViewContainerView)},
                {typeof (TenancyInfoViewModel), typeof (TenancyInfoView)},
                {typeof (AppFeedbackHappyViewModel), typeof (AppFeedbackHappyView)},
                {typeof (AppFeedbackUnhappyViewModel), typeof (AppFeedbackUnhappyView)},
                {typeof (ReviewPopupViewModel), typeof (ReviewPopupView)}
            };
        }
    }
}
