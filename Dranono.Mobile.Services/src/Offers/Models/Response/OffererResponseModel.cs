/*
 * Person making an offer: title, split name parts, email, phone, optional birth date and a
 * primary-buyer flag, plus a display name computed from those parts.
 */
using System;
using Newtonsoft.Json;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class OffererResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("middlename")]
        public string Middlename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }

        [JsonProperty("isPrimaryBuyer")]
        public bool IsPrimaryBuyer { get; set; }

        /// <summary>
        /// Joins title, forename, middlename and surname with single spaces, and drops the
        /// middlename when it is null, empty or whitespace. For example, Title "Mr", Forename "J",
        /// Middlename " " and Surname "K" give "Mr J K". Null parts interpolate as empty text, so a
        /// null Title gives " J K". As a getter-only property, Newtonsoft writes it out but ignores
        /// it when reading.
        /// </summary>
        public string FormattedFullName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Middlename))
                {
                    return $"{Title} {Forename} {Surname}";
                }
                else
                {
                    return $"{Title} {Forename} {Middlename} {Surname}";
                }
            }
        }
    }
}
