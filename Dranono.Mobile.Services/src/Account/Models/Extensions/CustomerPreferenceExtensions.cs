/*
 * Converts customer preference records from the server into consent models for display, and
 * converts edited consents back into update records. The status text links the two directions:
 * "Active" becomes a given consent and a given consent goes back as "Active", while any other
 * status reads as not given and is sent as "Inactive".
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Account.Models.Domain;
using Dranono.Mobile.Services.Account.Models.Request;
using Dranono.Mobile.Services.Account.Models.Response;

namespace Dranono.Mobile.Services.Account.Models.Extensions
{
    public static class CustomerPreferenceExtensions
    {
        public static MarketingConsentModel GetMarketingConsentModel(this IList<Record> records)
        {
            // A null or empty list yields a model whose Consents is null, not an empty list.
            if (records == null || records.Count < 1)
            {
                return new MarketingConsentModel();
            }

            var consents = records.Select(x => new ConsentModel
            {
                ConsentKey = x.Code,
                ConsentGiven = x.Status == "Active",
                DisplayText = x.Channel,
                Description = x.Description,
                GroupTitle = x.Type
            })
                                      .ToList();

            return new MarketingConsentModel
            {
                Consents = consents
            };
        }

        public static List<UpdatedCustomerPreferenceRecord> GetUpdatedCustomerPreferenceRecords(this IList<ConsentModel> consents)
        {
            if (consents == null || consents.Count < 1)
            {
                return new List<UpdatedCustomerPreferenceRecord>();
            }

            // Group title rows are dropped so only real options go back; CustomerPreferenceId is
            // left unset.
            return consents.Where(x => !x.IsTitle)
                .Select(x => new UpdatedCustomerPreferenceRecord
                {
                    Code = x.ConsentKey,
                    Status = x.ConsentGiven ? "Active" : "Inactive",
                    Channel = x.DisplayText
                })
                .ToList();
        }
    }
}
