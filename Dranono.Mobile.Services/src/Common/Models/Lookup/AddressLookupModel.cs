/*
 * Holds the result of an address lookup: one town, county and postcode shared by a list of
 * premises, each with a number and street, plus a message and a numeric status code. Premises has
 * no initializer, so it stays null until assigned.
 */
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Common.Models.Lookup
{
    public class AddressLookupModel
    {
        public class AddressLookupPremisesModel
        {
            public string Number { get; set; }
            public string Street { get; set; }
        }

        public string Town { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public List<AddressLookupPremisesModel> Premises { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
    }
}
