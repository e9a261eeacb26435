/*
 * Plain data holder for an extra shown on a listing: display text, an image name, an integer Value
 * read according to its ExtraAmountType, and an optional end date.
 */
using System;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class PropertyListingExtra
    {
        public string Title { get; set; }
        
        public string Description { get; set; }
        
        public string ImageName { get; set; }
        
        public int Value { get; set; }
       
        public ExtraAmountType Type { get; set; }
        
        public DateTime? EndDate { get; set; }
    }
}
