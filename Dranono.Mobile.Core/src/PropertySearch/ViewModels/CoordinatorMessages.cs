/*
 * Collects eight const string message names. Because they are const, their values are compiled
 * into every assembly that references them, so changing a value needs those assemblies rebuilt
 * before the new value takes effect there.
 */
namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public static class CoordinatorMessages
    {
        public const string SearchConfigUpdatedMessage = "SearchConfigUpdated";
        public const string LocationDetaisUpdatedMessage = "LocationDetailsUpdated";
        public const string FilterDetaisUpdatedMessage = "FilterDetailsUpdated";
        public const string SelectedListingTypesUpdatedMessage = "SelectedListingTypesUpdated";
        public const string SelectedListingSubTypesUpdatedMessage = "SelectedListingSubTypesUpdated";
        public const string SelectedFilterTypesUpdatedMessage = "SelectedFilterTypesUpdated";
        public const string PageDetailsUpdateMessage = "PageDetailsUpdated";
        public const string SelectedMustHavesUpdatedMessage = "SelectedMustHavesUpdated";
    }
}
