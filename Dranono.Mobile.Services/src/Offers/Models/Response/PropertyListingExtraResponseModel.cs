/*
 * Listing extra with a title, description, image name, an int value, an ExtraAmountType and an
 * optional end date. Its amount type is read from "amountType", whereas
 * NopsResponseModel.PropertyListingExtraViewModel reads the same field from "type".
 */
using System;
using Newtonsoft.Json;
using Dranono.Mobile.Services.Offers.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Response
{
    public class PropertyListingExtraResponseModel
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("imageName")]
        public string ImageName { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }

        [JsonProperty("amountType")]
        public ExtraAmountType AmountType { get; set; }

        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }
    }
}
