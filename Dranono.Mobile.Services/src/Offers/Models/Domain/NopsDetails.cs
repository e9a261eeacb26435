/*
 * Gathers one sale's property, price, date, tenure, both parties, both lawyers, extras and terms
 * into a single object, reusing the customer, lawyer and extra types nested in NopsResponseModel.
 * FormattedSaleAmount resolves IPriceFormatter from the IoC container on each read and formats
 * SalePrice with no rent frequency.
 */
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Models.Response;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class NopsDetails
    {
        public int NopsDetailsId { get; set; }

        public string PropertyAddress { get; set; }

        public int PropertyId { get; set; }

        public decimal SalePrice { get; set; }

        public string FormattedSaleAmount => IoC.Container.Get<IPriceFormatter>().From(SalePrice);

        public DateTime SaleDate { get; set; }

        public Enums.Tenure Tenure { get; set; }

        public NopsResponseModel.CustomerViewModel Seller { get; set; }

        public NopsResponseModel.CustomerViewModel Buyer { get; set; }

        public NopsResponseModel.LawyerViewModel BuyerLawyer { get; set; }

        public NopsResponseModel.LawyerViewModel SellerLawyer { get; set; }

        public List<NopsResponseModel.PropertyListingExtraViewModel> Extras { get; set; }

        public IEnumerable<string> AdditionalBuyerNames { get; set; }

        public string TermsOfOffer { get; set; }

        /// <summary>
        /// Set on its own rather than derived from Extras, so whoever fills this object keeps the
        /// two in step.
        /// </summary>
        public bool HasExtras { get; set; }
    }
}
