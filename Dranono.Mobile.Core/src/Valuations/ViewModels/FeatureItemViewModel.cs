/*
 * Describes one selectable property feature: its title, icon name, position and whether it is
 * built in. GetSystemDefinedFeatures supplies the fixed catalogue of twenty built-in features.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Core.Valuations.ViewModels
{
    public class FeatureItemViewModel
    {
        public string Title { get; set; }
        /// <summary>
        /// Holds an icon name string, for example "ic_feature_garage" for Garage; the names do not
        /// always echo titles, since "Modern interior" uses "ic_feature_updatedinterior".
        /// </summary>
        public string Image { get; set; }
        /// <summary>
        /// Built-in entries are numbered 1 to 20 in list order.
        /// </summary>
        public int SortOrder { get; set; }
        /// <summary>
        /// True for every entry from GetSystemDefinedFeatures; an item created elsewhere defaults
        /// to false unless set.
        /// </summary>
        public bool IsSystemDefined { get; set; }

        /// <summary>
        /// Each call returns a new list with new items, so a caller can edit, add or remove entries
        /// without changing what later calls return.
        /// </summary>
        public static List<FeatureItemViewModel> GetSystemDefinedFeatures()
        {
            return new List<FeatureItemViewModel>
            {
                new FeatureItemViewModel {Title = "New kitchen", IsSystemDefined = true, SortOrder = 1, Image = "ic_feature_newkitchen"},
                new FeatureItemViewModel {Title = "New bathroom", IsSystemDefined = true, SortOrder = 2, Image = "ic_feature_newbathroom"},
                new FeatureItemViewModel {Title = "Off road parking", IsSystemDefined = true, SortOrder = 3, Image = "ic_feature_offroadparking"},
                new FeatureItemViewModel {Title = "Spacious", IsSystemDefined = true, SortOrder = 4, Image = "ic_feature_spacious"},
                new FeatureItemViewModel {Title = "Excellent views", IsSystemDefined = true, SortOrder = 5, Image = "ic_feature_excellentviews"},
                new FeatureItemViewModel {Title = "Large garden", IsSystemDefined = true, SortOrder = 6, Image = "ic_feature_largegarden"},
                new FeatureItemViewModel {Title = "En-suite", IsSystemDefined = true, SortOrder = 7, Image = "ic_feature_ensuite"},
                new FeatureItemViewModel {Title = "Garage", IsSystemDefined = true, SortOrder = 8, Image = "ic_feature_garage"},
                new FeatureItemViewModel {Title = "Conservatory", IsSystemDefined = true, SortOrder = 9, Image = "ic_feature_conservatory"},
                new FeatureItemViewModel {Title = "Solar panels", IsSystemDefined = true, SortOrder = 10, Image = "ic_feature_solarpanels"},
                new FeatureItemViewModel {Title = "Excellent finish", IsSystemDefined = true, SortOrder = 11, Image = "ic_feature_excellentfinish"},
                new FeatureItemViewModel {Title = "Modern interior", IsSystemDefined = true, SortOrder = 12, Image = "ic_feature_updatedinterior"},
                new FeatureItemViewModel {Title = "Large kitchen", IsSystemDefined = true, SortOrder = 13, Image = "ic_feature_largekitchen"},
                new FeatureItemViewModel {Title = "Basement", IsSystemDefined = true, SortOrder = 14, Image = "ic_feature_basement"},
                new FeatureItemViewModel {Title = "Games room", IsSystemDefined = true, SortOrder = 15, Image = "ic_feature_gamesroom"},
                new FeatureItemViewModel {Title = "In need of modernization", IsSystemDefined = true, SortOrder = 16, Image = "ic_feature_needsmodernisation"},
                new FeatureItemViewModel {Title = "Extension", IsSystemDefined = true, SortOrder = 17, Image = "ic_feature_extension"},
                new FeatureItemViewModel {Title = "Furnished", IsSystemDefined = true, SortOrder = 18, Image = "ic_feature_furnished"},
                new FeatureItemViewModel {Title = "Part furnished", IsSystemDefined = true, SortOrder = 19, Image = "ic_feature_partfurnished"},
                new FeatureItemViewModel {Title = "Unfurnished", IsSystemDefined = true, SortOrder = 20, Image = "ic_feature_unfurnished"}
            };
        }
    }
}
