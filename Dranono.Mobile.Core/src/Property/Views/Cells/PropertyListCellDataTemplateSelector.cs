/*
 * Chooses the cell layout for each item in a property list. Both templates are built once in the
 * constructor and the same instances are returned for every item, so no template is created per
 * row.
 */
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Property.Views.Cells
{
    public class PropertyListCellDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _publishedPropertyCell;
        private readonly DataTemplate _unPublishedPropertyCell;

        public PropertyListCellDataTemplateSelector()
        {
            _publishedPropertyCell = new DataTemplate(typeof(PublishedPropertyCell));
            _unPublishedPropertyCell = new DataTemplate(typeof(UnPublishedPropertyCell));
        }
        
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var propertyModel = item as IPropertyModel;
            // Null items and items that are not IPropertyModel fall back to the published cell
            // instead of failing; only a model with IsPublished false gets the unpublished cell.
            return propertyModel != null 
                ? !propertyModel.IsPublished ? _unPublishedPropertyCell : _publishedPropertyCell
                : _publishedPropertyCell;
        }
    }
}
