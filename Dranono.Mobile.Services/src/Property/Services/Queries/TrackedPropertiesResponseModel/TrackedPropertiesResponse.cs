/*
 * Newtonsoft.Json model for a user's tracked properties, read along the path
 * Root.data.user.trackedProperties. The results follow a connection layout: each edge pairs a
 * string cursor with a tracking node, and pageInfo and totalCount describe the whole set. Each
 * node holds the tracking record's dates and interest flag plus a summary of the tracked property.
 * The only cursors in this model are the per-edge ones, so paging position has to be read from the
 * edges. A JSON null for a non-nullable number or bool fails deserialisation, except on the three
 * date fields marked to ignore nulls.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel
{
    public class Root
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }

    public class User
    {
        [JsonProperty("trackedProperties")]
        public TrackedProperties TrackedProperties { get; set; }
    }

    /// <summary>
    /// TotalCount counts the whole result set, which can be larger than the number of edges in this
    /// page.
    /// </summary>
    public class TrackedProperties
    {
        [JsonProperty("edges")]
        public List<Edge> Edges { get; set; }

        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }
    }

    /// <summary>
    /// Cursor marks this edge's position in the result set; Node holds the tracking record itself.
    /// </summary>
    public class Edge
    {
        [JsonProperty("cursor")]
        public string Cursor { get; set; }

        [JsonProperty("node")]
        public Node Node { get; set; }
    }

    /// <summary>
    /// Id and UserId belong to the tracking record, while Property.Id identifies the tracked
    /// property.
    /// </summary>
    public class Node
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("property")]
        public Property Property { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore skips a JSON null, so an absent date is left as
        /// default(DateTime) instead of throwing.
        /// </summary>
        [JsonProperty("dateTracked", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateTracked { get; set; }

        [JsonProperty("notificationOfInterest")]
        public bool NotificationOfInterest { get; set; }

        /// <summary>
        /// Same handling as DateTracked; an unset date here also reads as default(DateTime).
        /// </summary>
        [JsonProperty("dateOfInterest", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateOfInterest { get; set; }

        /// <summary>
        /// Same handling as DateTracked; an unset date here also reads as default(DateTime).
        /// </summary>
        [JsonProperty("closingDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime ClosingDate { get; set; }
    }

    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("bedrooms")]
        public int Bedrooms { get; set; }

        /// <summary>
        /// Decimal keeps the price exact, with no binary floating-point rounding.
        /// </summary>
        [JsonProperty("marketPrice")]
        public decimal MarketPrice { get; set; }

        [JsonProperty("primaryImageUrl")]
        public string PrimaryImageUrl { get; set; }

        [JsonProperty("lastActionCompleted")]
        public string LastActionCompleted { get; set; }

        [JsonProperty("toLet")]
        public bool ToLet { get; set; }

        /// <summary>
        /// Nullable, so a null or missing value stays null rather than defaulting to the enum's
        /// first member.
        /// </summary>
        [JsonProperty("rentFrequency")]
        public RentFrequency? RentFrequency { get; set; }
    }

    public class Address
    {
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }
    
        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("county")]
        public string County { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }
    }

    /// <summary>
    /// Only reports whether neighbouring pages exist; it carries no cursor of its own.
    /// </summary>
    public class PageInfo
    {
        [JsonProperty("hasPreviousPage")]
        public bool HasPreviousPage { get; set; }

        [JsonProperty("hasNextPage")]
        public bool HasNextPage { get; set; }
    }
}
