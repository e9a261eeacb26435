/*
 * Pairs a list of offer items with the paging metadata that describes them. Both are plain
 * settable properties that start out null.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Models.Response;
using Dranono.Mobile.Services.Offers.Models.Response;

namespace Dranono.Mobile.Services
{
    public class OfferPagingResponseModel
    {
        public MetaDataResponseModel PagingMetaData { get; set; }

        public IList<OfferItemResponseModel> OfferItems { get; set; }
    }
}
