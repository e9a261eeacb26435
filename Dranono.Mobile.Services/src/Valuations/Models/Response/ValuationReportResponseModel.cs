/*
 * Receives the valuation report as JSON, with each property bound to a camel-case field name
 * through Newtonsoft attributes. It mirrors ValuationReportModel field for field but has none of
 * its formatting members. Its collections are IEnumerable, the listing cost is nullable, and the
 * nested ComparableProperty is a separate type whose enums come from Valuations.Enums.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Dranono.Mobile.Services.Valuations.Enums;

    public class ValuationReportResponseModel
    {
        /// <summary>
        /// An absent JSON field leaves value-type properties such as this one at their defaults (0,
        /// false). An explicit JSON null for a non-nullable int or bool makes Newtonsoft throw
        /// during deserialisation.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Kept as raw text; no date parsing happens on this model.
        /// </summary>
        [JsonProperty("appointmentDate")]
        public string AppointmentDate { get; set; }

        [JsonProperty("expert")]
        public string Expert { get; set; }

        [JsonProperty("expertPhoneNumber")]
        public string ExpertPhoneNumber { get; set; }

        [JsonProperty("expertImageUrl")]
        public string ExpertImageUrl { get; set; }

        [JsonProperty("expertEmail")]
        public string ExpertEmail { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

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

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("propertyType")]
        public string PropertyType { get; set; }

        [JsonProperty("propertyStyle")]
        public string PropertyStyle { get; set; }

        [JsonProperty("parking")]
        public string Parking { get; set; }

        [JsonProperty("doubleGlazing")]
        public string DoubleGlazing { get; set; }

        [JsonProperty("centralHeating")]
        public string CentralHeating { get; set; }

        [JsonProperty("garden")]
        public string Garden { get; set; }

        [JsonProperty("garage")]
        public string Garage { get; set; }

        [JsonProperty("appeal")]
        public string Appeal { get; set; }

        /// <summary>
        /// Declared as IEnumerable, so Newtonsoft fills it with a list it creates. A missing or
        /// null field leaves it null.
        /// </summary>
        [JsonProperty("features")]
        public IEnumerable<string> Features { get; set; }

        [JsonProperty("keyDrivers")]
        public IEnumerable<string> KeyDrivers { get; set; }

        [JsonProperty("halfMile")]
        public string HalfMile { get; set; }

        [JsonProperty("sameType")]
        public string SameType { get; set; }

        [JsonProperty("pricesFrom")]
        public string PricesFrom { get; set; }

        [JsonProperty("pricesTo")]
        public string PricesTo { get; set; }

        /// <summary>
        /// Prices stay as the sent strings; no number parsing or rounding happens here.
        /// </summary>
        [JsonProperty("listPrice")]
        public string ListPrice { get; set; }

        [JsonProperty("achieveLowPrice")]
        public string AchieveLowPrice { get; set; }

        [JsonProperty("achieveHighPrice")]
        public string AchieveHighPrice { get; set; }

        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("ownerId")]
        public int OwnerId { get; set; }

        [JsonProperty("expertId")]
        public int ExpertId { get; set; }

        [JsonProperty("ownerName")]
        public string OwnerName { get; set; }

        [JsonProperty("isInstructAvailable")]
        public bool IsInstructAvailable { get; set; }

        [JsonProperty("locations")]
        public IEnumerable<string> Locations { get; set; }

        [JsonProperty("forLet")]
        public bool ForLet { get; set; }

        [JsonProperty("showForExpert")]
        public bool ShowForExpert { get; set; }

        [JsonProperty("numberOfBuyersInArea")]
        public int NumberOfBuyersInArea { get; set; }

        /// <summary>
        /// Nullable, so both JSON null and an absent field give null, unlike ExpertId, which takes
        /// 0 when absent.
        /// </summary>
        [JsonProperty("avExpertId")]
        public int? AvExpertId { get; set; }

        [JsonProperty("comparableProperties")]
        public IEnumerable<ComparableProperty> ComparableProperties { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("showComments")]
        public bool ShowComments { get; set; }

        /// <summary>
        /// Nullable here, although the domain model's field is a plain decimal, so a null from JSON
        /// is kept as null at this stage.
        /// </summary>
        [JsonProperty("propertyListingCost")]
        public decimal? PropertyListingCost { get; set; }

        /// <summary>
        /// A nested type separate from the domain ComparableProperty, with the same fields and no
        /// formatting members.
        /// </summary>
        public class ComparableProperty
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("address")]
            public string Address { get; set; }

            [JsonProperty("features")]
            public string Features { get; set; }

            [JsonProperty("price")]
            public decimal Price { get; set; }

            /// <summary>
            /// Non-nullable, so an absent date deserialises to DateTime's default value.
            /// </summary>
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("bedrooms")]
            public int Bedrooms { get; set; }

            /// <summary>
            /// Enums go through Newtonsoft's default enum handling, which accepts an integer or a
            /// member name. An unrecognised name throws.
            /// </summary>
            [JsonProperty("comparablePropertyType")]
            public ComparablePropertyType ComparablePropertyType { get; set; }

            [JsonProperty("marketState")]
            public PropertyMarketState MarketState { get; set; }
        }
    }
}
