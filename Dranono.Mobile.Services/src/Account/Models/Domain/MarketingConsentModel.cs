/*
 * Groups a set of consents with the time they were saved.
 */
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Account.Models.Domain
{
    public class MarketingConsentModel
    {
        public DateTime SavedAt { get; set; }
        public IEnumerable<ConsentModel> Consents { get; set; }
    }
}
