/*
 * Plain record for one property image: strings for several size variants, a thumbnail and a URL,
 * plus a title, a timestamp and Active and Approved flags, with no behaviour or validation.
 */
using System;

namespace Dranono.Mobile.Services.Property.Models.Domain
{
    public class PropertyImageModel
    {
        public int Id { get; set; }
        public string FullImage { get; set; }
        public string LargeImage { get; set; }
        public string MediumImage { get; set; }
        public string SmallImage { get; set; }
        public string TinyImage { get; set; }
        public string Url { get; set; }
        public string Thumbnail { get; set; }
        public string Title { get; set; }
        public DateTime Timestamp { get; set; }
        public bool Active { get; set; }
        public bool Approved { get; set; }
    }
}
