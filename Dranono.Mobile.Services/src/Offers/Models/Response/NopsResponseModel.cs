/*
 * Sale record: id, property address and id, sale price and date, tenure, seller and buyer, each
 * side's lawyer, listing extras, additional buyer names and offer terms. Seller and buyer share
 * the nested CustomerViewModel, and both lawyers share LawyerViewModel.
 * PropertyListingExtraViewModel holds the same data as PropertyListingExtraResponseModel but reads
 * its amount type from the key "type" instead of "amountType". The two extra types therefore
 * cannot read the same JSON interchangeably.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class NopsResponseModel
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("propertyAddress")]
        public string PropertyAddress { get; set; }

        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }

        [JsonProperty("salePrice")]
        public decimal SalePrice { get; set; }

        /// <summary>
        /// Not nullable, so a missing saleDate deserializes as DateTime.MinValue.
        /// </summary>
        [JsonProperty("saleDate")]
        public DateTime SaleDate { get; set; }

        [JsonProperty("tenure")]
        public Tenure Tenure { get; set; }

        [JsonProperty("seller")]
        public CustomerViewModel Seller { get; set; }

        [JsonProperty("buyer")]
        public CustomerViewModel Buyer { get; set; }

        [JsonProperty("buyerLawyer")]
        public LawyerViewModel BuyerLawyer { get; set; }

        [JsonProperty("sellerLawyer")]
        public LawyerViewModel SellerLawyer { get; set; }

        /// <summary>
        /// Exposed as IEnumerable, so callers can only iterate it; a missing or null key leaves it
        /// null rather than empty.
        /// </summary>
        [JsonProperty("extras")]
        public IEnumerable<PropertyListingExtraViewModel> Extras { get; set; }

        [JsonProperty("additionalBuyerNames")]
        public IEnumerable<string> AdditionalBuyerNames { get; set; }

        [JsonProperty("termsOfOffer")]
        public string TermsOfOffer { get; set; }

        /// <summary>
        /// Address holder with an addressType string next to line, town, county, postcode and
        /// country fields. FullName arrives already joined, unlike OffererResponseModel, which
        /// builds its name from parts.
        /// </summary>
        public class CustomerViewModel
        {
            [JsonProperty("id")]
            public int Id { get; set; }

            [JsonProperty("fullName")]
            public string FullName { get; set; }

            [JsonProperty("addressType")]
            public string AddressType { get; set; }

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
        }

        /// <summary>
        /// Same keys as LawyerDetailsResponseModel, except that it adds hasGetQuoteBanner and lacks
        /// deferredPaymentMethod.
        /// </summary>
        public class LawyerViewModel
        {
            /// <summary>
            /// Nullable, so either side's lawyer can arrive without an id.
            /// </summary>
            [JsonProperty("id")]
            public int? Id { get; set; }

            [JsonProperty("firm")]
            public string Firm { get; set; }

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

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("reference")]
            public string Reference { get; set; }

            [JsonProperty("telephone")]
            public string Telephone { get; set; }

            [JsonProperty("hasUnlockedEzieLawyer")]
            public bool HasUnlockedEzieLawyer { get; set; }

            [JsonProperty("isDeferredPayment")]
            public bool IsDeferredPayment { get; set; }

            [JsonProperty("hasGetQuoteBanner")]
            public bool HasGetQuoteBanner { get; set; }
        }
         /// <summary>
         /// Listing extra: Value is a whole number read alongside the ExtraAmountType in Type.
         /// EndDate is nullable, so an extra may have no end date.
         /// </summary>
         public class PropertyListingExtraViewModel
         {
             [JsonProperty("title")]
             public string Title { get; set; }
            [JsonProperty("description")]
            public string Description { get; set; }
            [JsonProperty("imageName")]
             public string ImageName { get; set; }
             [JsonProperty("value")]
             public int Value { get; set; }
             [JsonProperty("type")]
             public ExtraAmountType Type { get; set; }
             [JsonProperty("endDate")]
             public DateTime? EndDate { get; set; }
         }
    }
}
