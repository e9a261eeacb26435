/*
 * Holds the colours a multi-column view item is drawn with. Each setter passes its backing field
 * and the new value to RaiseAndUpdate from the ViewModel base.
 */
using Dranono.Mobile.Core.Common.ViewModels.Base;
using Xamarin.Forms;

namespace Dranono.Mobile.Core.Common.Controls.MultiColumnViewControl.ViewModels
{
    public class BaseMultiColumnViewModel : ViewModel
    {
        /// <summary>
        /// Items start with a white background.
        /// </summary>
        private Color _itemBackColor = Color.White;

        public Color ItemBackColor
        {
            get => _itemBackColor;
            set => RaiseAndUpdate(ref _itemBackColor, value);
        }


        /// <summary>
        /// Both text colours start at Color.Default, which leaves the platform's own colour until
        /// one is set.
        /// </summary>
        private Color _itemForeColor = Color.Default;

        public Color ItemForeColor
        {
            get => _itemForeColor;
            set => RaiseAndUpdate(ref _itemForeColor, value);
        }

        private Color _secondaryItemForeColor = Color.Default;

        public Color SecondaryItemForeColor
        {
            get => _secondaryItemForeColor;
            set => RaiseAndUpdate(ref _secondaryItemForeColor, value);
        }
    }
}
