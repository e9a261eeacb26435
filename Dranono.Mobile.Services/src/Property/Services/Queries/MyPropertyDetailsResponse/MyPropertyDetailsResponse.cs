/*
 * Newtonsoft.Json model for one property's details, read along the path Root.data.user.property.
 * The property carries id, coming-soon flag, days on market and its expert with contact name and
 * phones. These are top-level types in their own namespace, so they do not collide with the nested
 * types of the same names in MyPropertiesResponse. A JSON null for an int or bool field makes
 * deserialisation fail.
 */
namespace Dranono.Mobile.Services.Property.Services.Queries.MyPropertyDetailsResponse
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class Contact
    {
        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }
    }

    /// <summary>
    /// The single object under the top-level "data" key.
    /// </summary>
    public class Data
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }

    /// <summary>
    /// Same fields as the expert in the property list model, but a separate type.
    /// </summary>
    public class Expert
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("phones")]
        public List<Phone> Phones { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
    }

    public class Phone
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("primary")]
        public bool Primary { get; set; }
    }

    /// <summary>
    /// DaysOnMarket is a whole number and reads as 0 when the key is absent.
    /// </summary>
    public class Property
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("comingSoon")]
        public bool ComingSoon { get; set; }

        [JsonProperty("daysOnMarket")]
        public int DaysOnMarket { get; set; }

        [JsonProperty("expert")]
        public Expert Expert { get; set; }
    }

    public class Root
    {
        [JsonProperty("data")]
        public Data Data { get; set; }
    }

    /// <summary>
    /// Holds one property, not a list.
    /// </summary>
    public class User
    {
        [JsonProperty("property")]
        public Property Property { get; set; }
    }
}
