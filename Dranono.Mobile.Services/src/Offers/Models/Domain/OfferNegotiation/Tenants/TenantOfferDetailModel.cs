/*
 * Describes one person on a tenancy offer as read from JSON, covering identity, contact,
 * employment, trading and rental background, and derives display strings from these fields.
 * TenantType decides whether the person counts as a main tenant, and the friendly texts come from
 * enum helper extensions.
 */
using Newtonsoft.Json;
using Dranono.Mobile.Services.Common.Enums;
using System;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation.Tenants
{
    public class TenantOfferDetailModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("userId")]
        public int? UserId { get; set; }

        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Name and FullName build the same "Forename Surname" string. A null part interpolates as
        /// empty, so Forename "Ann" with no surname gives "Ann " with a trailing space.
        /// </summary>
        public string Name => $"{this.Forename} {this.Surname}";

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("forename")]
        public string Forename { get; set; }

        [JsonProperty("surname")]
        public string Surname { get; set; }

        [JsonProperty("isOccupier")]
        public bool IsOccupier { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("dranonoEmployee")]
        public bool? DranonoEmployee { get; set; }

        [JsonProperty("employmentStatus")]
        public TenantEmploymentStatus? EmploymentStatus { get; set; }
        [JsonProperty("employerName")]
        public string EmployerName { get; set; }
        [JsonProperty("jobTitle")]
        public string JobTitle { get; set; }

        [JsonProperty("traderType")]
        public TenantTraderType? TraderType { get; set; }

        [JsonProperty("businessName")]
        public string BusinessName { get; set; }

        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }

        [JsonProperty("reasonForMove")]
        public string ReasonForMove { get; set; }

        [JsonProperty("previouslyRented")]
        public bool? PreviouslyRented { get; set; }

        [JsonProperty("poorCreditHistory")]
        public bool? PoorCreditHistory { get; set; }

        [JsonProperty("guarantorRequired")]
        public bool? GuarantorRequired { get; set; }

        [JsonProperty("tenantType")]
        public Enums.TenantType TenantType { get; set; }

        /// <summary>
        /// This is a lifted comparison, so a null TraderType counts as not None. A self-employed
        /// tenant with no trader type therefore still gives true, while any other employment
        /// status, including null, gives false.
        /// </summary>
        public bool ShowTraderType => this.TraderType != TenantTraderType.None && this.EmploymentStatus == TenantEmploymentStatus.SelfEmployed;
        public string FullName => $"{this.Forename} {this.Surname}";

        public string TenantTypeFriendly => Enums.EnumHelper.ToFriendly(this.TenantType);

        /// <summary>
        /// Only AdditionalTenant and AdditionalOccupier count as not main; every other TenantType
        /// gives false.
        /// </summary>
        public bool IsNotMainTenant => this.TenantType == Enums.TenantType.AdditionalTenant || this.TenantType == Enums.TenantType.AdditionalOccupier;

        /// <summary>
        /// ToFriendly is called directly on the nullable values, so the extension itself decides
        /// what a null status or trader type shows.
        /// </summary>
        public string EmploymentStatusToFriendly => this.EmploymentStatus.ToFriendly();
        public string TraderTypeToFriendly => this.TraderType.ToFriendly();
    }
}
