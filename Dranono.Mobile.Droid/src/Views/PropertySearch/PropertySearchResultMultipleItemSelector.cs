/*
 * Tells the recycler list which layout each search list item uses. Property results, survey
 * entries and empty-state entries each map to their own view type and layout. Anything
 * unrecognised falls back to the property result type and layout.
 */
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Dranono.Mobile.Core.PropertySearch.ViewModels;
using Dranono.Mobile.Services.PropertySearch.Models.Response;

namespace Dranono.Mobile.Droid.Views.PropertySearch
{
    public class PropertySearchResultMultipleItemSelector : IMvxTemplateSelector
    {
        private const int PropertySearchResultItem = 1;
        private const int PropertySearchSurvey = 2;
        private const int PropertySearchEmptyItem = 3;

        /// <summary>
        /// Required by the template selector interface; this class itself never reads it.
        /// </summary>
        public int ItemTemplateId { get; set; }

        /// <summary>
        /// Example: a PropertySearchSurveyItemViewModel gives type 2 and then the survey layout,
        /// while a null or unknown object keeps the default type 1.
        /// </summary>
        public int GetItemViewType(object forItemObject)
        {
            var itemLayoutId = PropertySearchResultItem;

            if (forItemObject as SearchPropertyResult != null)
            {
                return PropertySearchResultItem;
            }

            if (forItemObject is PropertySearchSurveyItemViewModel)
            {
                itemLayoutId = PropertySearchSurvey;
            }
            else if (forItemObject is PropertySearchEmptyItemViewModel)
            {
                itemLayoutId = PropertySearchEmptyItem;
            }

            return itemLayoutId;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            switch (fromViewType)
            {
                case PropertySearchResultItem:
                    return Resource.Layout.property_search_result_item;

                case PropertySearchSurvey:
                    return Resource.Layout.property_search_result_item_survey;

                case PropertySearchEmptyItem:
                    return Resource.Layout.property_search_result_item_empty;
            }

            // Any unknown view type uses the property result layout, which matches the default in
            // GetItemViewType.
            return Resource.Layout.property_search_result_item;
        }
    }
}
