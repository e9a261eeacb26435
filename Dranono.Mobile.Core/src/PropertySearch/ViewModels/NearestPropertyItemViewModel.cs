/*
 * Wraps one search result for display in a nearest-properties list, deriving a distance label
 * whenever the result is assigned. ItemName is set separately, and SearchMorePropertiesId is a
 * fixed identifier string.
 */
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.PropertySearch.Models.Response;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class NearestPropertyItemViewModel : ObservableObject
    {
        private SearchPropertyResult _propertyItem;
        private string _formattedDistance;
        private string _itemName;

        public static readonly string SearchMorePropertiesId = "SearchForMore";

        public SearchPropertyResult PropertyItem
        {
            get => _propertyItem;
            set
            {
                this.SetProperty(ref _propertyItem, value);
                // Recomputed on every assignment, even when SetProperty finds the value unchanged.
                FormattedDistance = GetFormattedDistance(value.Distance);
            }
        }

        public string FormattedDistance
        {
            get => _formattedDistance;
            set => this.SetProperty(ref _formattedDistance, value);
        }

        public string ItemName
        {
            get => _itemName;
            set => this.SetProperty(ref _itemName, value);
        }

        private string GetFormattedDistance(double? distance)
        {
            if (distance == null)
            {
                return string.Empty;
            }
            // F1 rounds to one decimal place, e.g. 2.36 gives "2.4 miles"; the current culture
            // decides the decimal separator.
            return $"{distance:F1} miles";
        }
    }
}
