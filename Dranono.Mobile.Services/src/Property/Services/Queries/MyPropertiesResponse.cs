/*
 * Newtonsoft.Json model for a user's property list. The result is shaped like a GraphQL result:
 * Root.data.user.properties.nodes holds one entry per property. Each Property carries its owner's
 * id, an expert with contact name and phones, an untyped assistant, a full address, and two flags.
 * The classes are nested inside MyPropertiesResponse, so names such as Property, Address and Root
 * stay distinct from same-named types in the other query models. Fields missing from the JSON keep
 * their defaults. A JSON null sent for an int or bool field makes deserialisation fail.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;
namespace Dranono.Mobile.Services.Property.Services.Queries
{
    /// <summary>
    /// Has no members of its own; it only groups the nested model types.
    /// </summary>
    public class MyPropertiesResponse
    {
        public class Address
        {
            [JsonProperty("fullAddress")]
            public string FullAddress { get; set; }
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
        /// One entry of the nodes list.
        /// </summary>
        public class Property
        {
            [JsonProperty("id")]
            public int Id { get; set; }
            [JsonProperty("owner")]
            public Owner Owner { get; set; }

            [JsonProperty("expert")]
            public Expert Expert { get; set; }

            /// <summary>
            /// Typed as object, so whatever JSON arrives is kept as a raw Newtonsoft token or
            /// primitive and is not mapped to a class.
            /// </summary>
            [JsonProperty("assistant")]
            public object Assistant { get; set; }

            [JsonProperty("address")]
            public Address Address { get; set; }

            [JsonProperty("lastActionCompleted")]
            public string LastActionCompleted { get; set; }

            /// <summary>
            /// Missing flags deserialise as false.
            /// </summary>
            [JsonProperty("accompaniedViewing")]
            public bool AccompaniedViewing { get; set; }

            [JsonProperty("toLet")]
            public bool ToLet { get; set; }
        }

        public class Owner
        {
            [JsonProperty("userId")]
            public int UserId { get; set; }
        }

        /// <summary>
        /// Nodes is null, not empty, when the "nodes" key is absent.
        /// </summary>
        public class Properties
        {
            [JsonProperty("nodes")]
            public List<Property> Nodes { get; set; }
        }

        public class Root
        {
            [JsonProperty("data")]
            public Data Data { get; set; }
        }

        /// <summary>
        /// Carries the user's own id next to their property list.
        /// </summary>
        public class User
        {
            [JsonProperty("userId")]
            public int UserId { get; set; }
            [JsonProperty("properties")]
            public Properties Properties { get; set; }
        }

        /// <summary>
        /// Phones may hold several numbers; Phone.Primary marks which one is flagged.
        /// </summary>
        public class Expert
        {
            [JsonProperty("contact")]
            public Contact Contact { get; set; }

            [JsonProperty("userId")]
            public int UserId { get; set; }

            [JsonProperty("phones")]
            public List<Phone> Phones { get; set; }
        }

        public class Contact
        {
            [JsonProperty("forename")]
            public string Forename { get; set; }

            [JsonProperty("surname")]
            public string Surname { get; set; }
        }

        public class Phone
        {
            [JsonProperty("number")]
            public string Number { get; set; }

            [JsonProperty("primary")]
            public bool Primary { get; set; }
        }
    }
}
