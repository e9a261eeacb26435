/*
 * Sets the colours a DateDayItem uses for its selected, highlighted, default and unavailable
 * states.
 */
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models.DateTimePickerV2;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Common.Helpers
{
    public static class DateDayItemHelper
    {
        public static void ApplyStyling(DateDayItem item, DateDayItemStyling styling = DateDayItemStyling.Default)
        {
            // Only Default styling does anything; any other value leaves item unchanged.
            if (styling == DateDayItemStyling.Default)
            {
                ApplyDefaultStyling(item);
            }
        }

        private static void ApplyDefaultStyling(DateDayItem item)
        {
            item.HighlightedTextColor = Color.White;
            item.SelectedTextColor = Color.White;
            item.DefaultBackgroundColor = Color.Transparent;
            item.UnavailableBackgroundColor = Color.Transparent;

            // These colours are looked up by key in Application.Current resources, so
            // Application.Current must be set. Each key must exist, or the lookup throws
            // KeyNotFoundException, and each value must be a Color for the cast.
            item.SelectedBackgroundColor = (Color)Application.Current.Resources["Fern"];
            item.HighlightedBackgroundColor = (Color)Application.Current.Resources["Plum"];
            item.DefaultTextColor = (Color)Application.Current.Resources["Cool6"];
            item.UnavailableTextColor = (Color)Application.Current.Resources["Cool3"];
        }
    }
}
