using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    /// <summary>
    /// Flattens the different property models into the id and address pair shown in the picker.
    /// </summary>
    public class PropertySelectionListItem
    {
        public PropertySelectionListItem() { }

        /// <summary>
        /// Constructor defined to convert from a "Dashboard" property model
        /// </summary>
        /// <param name="property">A dashboard property model</param>
        public PropertySelectionListItem(DashboardPropertyResponseModel property)
        {
            PropertyId = property.Id;
            Address = property.Address;
        }

        /// <summary>
        /// Constructor defined to convert from a "Simple" property model
        /// </summary>
        /// <param name="property">A simple property model</param>
        public PropertySelectionListItem(SimplePropertyModel property)
        {
            PropertyId = property.Id;
            // This throws if the simple model carries no Address object, because FormattedAddress
            // is read from it.
            Address = property.Address.FormattedAddress;
        }

        /// <summary>
        /// The Id of the property
        /// </summary>
        public int PropertyId { get; set; }

        /// <summary>
        /// The address of the property
        /// </summary>
        public string Address { get; set; }
    }
}
