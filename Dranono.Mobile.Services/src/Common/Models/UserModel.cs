/*
 * User identity from the service, with JSON-mapped ids and name parts plus a derived full name.
 */
using Newtonsoft.Json;
using System;

namespace Dranono.Mobile.Services.Common.Models
{
    public class UserModel
    {
        [JsonProperty("publicUserId")]
        public Guid? PublicUserId { get; set; }

        [JsonProperty("userId")]
        public int UserId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Null names concatenate as empty strings, so a missing first name gives a leading space.
        /// </summary>
        public string FullName => FirstName + " " + LastName;
    }
}
