/*
 * Blank list row that carries only a description string. Its setter goes through SetProperty, so a
 * bound view sees the text change even after the item is already in the list.
 */
using Dranono.Mobile.Services.PropertySearch.Models.Interfaces;
using Dranono.Mobile.Core.Common.Base;

namespace Dranono.Mobile.Core.PropertySearch.ViewModels
{
    public class PropertySearchEmptyItemViewModel : ObservableObject, IPropertySearchResultBaseItem
    {
        private string _emptyStateDescription;

        public PropertySearchEmptyItemViewModel()
        {
        }

        public string EmptyStateDescription
        {
            get { return _emptyStateDescription; }
            set { SetProperty(ref _emptyStateDescription, value); }
        }
    }
}
