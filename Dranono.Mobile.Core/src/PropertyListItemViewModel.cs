/*
 * Wraps a dashboard property response as a list item. It copies the display fields and maps the
 * response to an IPropertyModel through an extension method. SetStatus then sorts the property
 * into a sales or lettings group. Its checks run in a fixed order, and the first match sets the
 * group title, event title, published flag and a sort order from 1 to 7. A property that matches
 * no check gets empty titles and sort order 8. ShowGroupTitle is never set here and is left for
 * the caller.
 */
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Services.Property.Models.Domain.Interface;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Models.Extensions;

namespace Dranono.Mobile.Core
{
    public class PropertyListItemViewModel : ObservableObject
    {
        public PropertyListItemViewModel(DashboardPropertyResponseModel property)
        {
            Address = property.Address;
            ComingSoon = property.ComingSoon;
            IsPreActive = property.IsPreActive;
            PropertyModel = property.MapPropertyResponseToPropertyModel();
            SetStatus(property);
        }

        public string Address { get; set; }
        
        public bool ShowGroupTitle { get; set; }
        
        public string GroupTitle { get; private set; }
        
        public string EventTitle { get; private set; }
        
        public int SortOrder { get; private set; }
        
        /// <summary>
        /// Set only by SetStatus, true for groups 1, 2, 3, 5 and 6; it is not copied from the
        /// response's own IsPublished.
        /// </summary>
        public bool IsPublished { get; private set; }

        public bool IsPreActive { get; private set; }

        public bool ComingSoon { get; private set; }
        
        public IPropertyModel PropertyModel { get; private set; }

        /// <summary>
        /// Order decides the group: a live for-sale property that is also sold fails the first
        /// check and lands in group 2. A null ToLet counts as false, meaning for sale.
        /// </summary>
        private void SetStatus(DashboardPropertyResponseModel property)
        {
            // For Sale - Live
            if (property.IsLive && !(property.ToLet ?? false) && !property.IsSold
                && !property.IsCompleted && !property.IsExchanged && !property.ComingSoon)
            {
                GroupTitle = "For Sale - Live";
                EventTitle = "ForSaleLive";
                IsPublished = true;
                SortOrder = 1;
                return;
            }

            // For Sale - Sold (subject to contract)
            if (!(property.ToLet ?? false) && property.IsSold)
            {
                GroupTitle = "For Sale - Sold (subject to contract)";
                EventTitle = "ForSaleSSTC";
                IsPublished = true;
                SortOrder = 2;
                return;
            }

            // For Sale - Completed/Exchanged
            if (!(property.ToLet ?? false) && (property.IsCompleted || property.IsExchanged))
            {
                GroupTitle = "For Sale - Completed / Exchanged";
                EventTitle = "ForSaleCompletedExchanged";
                IsPublished = true;
                SortOrder = 3;
                return;
            }

            // For Sale - Not live
            if (!property.IsLive && !property.IsPublished && !(property.ToLet ?? false))
            {
                GroupTitle = "For Sale - Not Live";
                EventTitle = "ForSaleNotLive";
                SortOrder = 4;
                return;
            }

            // To Let - Live
            if (property.IsLive && (property.ToLet ?? false) && !property.IsLet && !property.ComingSoon)
            {
                GroupTitle = "To Let - Live";
                EventTitle = "ToLetLive";
                IsPublished = true;
                SortOrder = 5;
                return;
            }

            // Let Properties
            if ((property.ToLet ?? false) && property.IsLet)
            {
                GroupTitle = "Let Properties";
                EventTitle = "LetProperties";
                IsPublished = true;
                SortOrder = 6;
                return;
            }

            // To Let - Not live
            if ((property.ToLet ?? false) && !property.IsLive && !property.IsLet)
            {
                GroupTitle = "To Let - Not Live";
                EventTitle = "ToLetNotLive";
                SortOrder = 7;
                return;
            }

            // The fallback leaves IsPublished false.
            GroupTitle = "";
            EventTitle = "";
            SortOrder = 8;
        }
    }
}
