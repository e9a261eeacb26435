/*
 * Base for toolbar badge drawers. The set methods store a count as display text in _LastValue, and
 * subclasses render it in DrawBadge, which RefreshBadge and SetBadge always queue on the main
 * thread.
 */
using Dranono.Mobile.Core.Common.Infrastructure.Notifications.Interfaces;
using System;
using Xamarin.Forms;


namespace Dranono.Mobile.Core.Common.Infrastructure.Notifications
{

    public abstract class ToolbarItemBadgeBaseService : IToolbarItemBadgeService
    {
        protected string _LastValue;

        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }


        protected abstract void DrawBadge(Page page, ToolbarItem item);

        public void RefreshBadge(Page page, ToolbarItem item)
        {
            Device.BeginInvokeOnMainThread(() =>
                {
                    DrawBadge(page, item);
                });
        }

        public void SetBadge(Page page, ToolbarItem item, int value)
        {
            UpdateLastValue(value);
            Device.BeginInvokeOnMainThread(() =>
                {
                    DrawBadge(page, item);
                });
        }

        /// <summary>
        /// Stores the value without drawing, so it appears on the next RefreshBadge or SetBadge.
        /// </summary>
        public void SetInitalBadageValue(int value)
        {
            UpdateLastValue(value);
        }

        void UpdateLastValue(int value)
        {
            // Caps and clears the label: 12 becomes "9+", 0 or any negative value becomes null,
            // and 5 becomes "5".
            if (value > 9)
            {
                _LastValue = ("9+");
            }
            else if (value < 1)
            {
                _LastValue = null;
            }
            else
            {
                _LastValue = (Convert.ToString(value));
            }
        }

    }
}
