/*
 * Shows a list of property items and, when one is chosen, passes it back to the previous screen
 * with NavigateBackWithResult.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public class PropertySelectionListViewModel : NativeBaseViewModel
    {
        /// <summary>
        /// Each read of this property builds a new command instance that runs SelectProperty.
        /// </summary>
        public IMvxAsyncCommand<PropertySelectionListItem> SelectPropertyCommand => new MvxAsyncCommand<PropertySelectionListItem>(SelectProperty);

        /// <summary>
        /// The properties to select from
        /// </summary>
        public List<PropertySelectionListItem> Items { get; set; }

        public PropertySelectionListViewModel()
        {
            PageTitle = "Select a property";
        }

        private async Task SelectProperty(PropertySelectionListItem selectedProperty)
        {
            await NavigateBackWithResult(selectedProperty);
        }
    }
}
