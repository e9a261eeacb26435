/*
 * Holds the full detail of a property returned by a search, plus classes for gallery images and
 * contract tenancy data. Several members are computed on every read: the display price, the sold
 * badge text and a capitalised key-features list. FormattedMarketingPrice resolves an
 * IPriceFormatter from the IoC container at each read, so that service must be registered before
 * the property is read.
 */
using System;
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Common.Interfaces;
using Dranono.Mobile.Services.Common.Models.Domain;
using Dranono.Mobile.Services.InversionOfControl;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.PropertySearch.Models.Domain;
using Dranono.Mobile.Services.Viewings.Models.Domain;

namespace Dranono.Mobile.Services.Property.Models.Response
{
    public class SearchPropertyDetailResponseModel
    {
        public int Id { get; set; }
        public string ListingId { get; set; }
        public int UserId { get; set; }
        public int LoggedInUserId { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public decimal MarketPrice { get; set; }
        /// <summary>
        /// This compares against "POA" exactly and case-sensitively. Any other qualifier, including
        /// null, goes through the formatter with MarketPrice and the nullable RentFrequency.
        /// </summary>
        public string FormattedMarketingPrice => PriceQualifier == "POA" ? "POA" : IoC.Container.Get<IPriceFormatter>().From(MarketPrice, RentFrequency);
        public string PriceQualifier { get; set; }
        public bool ToLet { get; set; }
        public bool IsLive { get; set; }
        public string PrimaryImageUrl { get; set; }
        public string PrimaryImageThumbnail { get; set; }
        /// <summary>
        /// This gives "LET AGREED" only when UnderOffer and ToLet are both true. Every other
        /// combination gives "Sold STC", even when the property is not under offer, so callers must
        /// decide when to show the badge.
        /// </summary>
        public string SoldSTCBadgeText => UnderOffer && ToLet ? "LET AGREED" : "Sold STC";
        public IEnumerable<SearchPropertyDetailImage> Images { get; set; }
        public IEnumerable<PropertyListingExtra> Extras { get; set; }
        public IEnumerable<string> StarPoints { get; set; }
        public bool IsOwnedByPbEmployee { get; set; }
        public bool IsTracked { get; set; }
        public bool Viewed { get; set; }
        public string FloorplanUrl { get; set; }
        /// <summary>
        /// Location and the separate Latitude and Longitude values are independent and not
        /// synchronised here.
        /// </summary>
        public Coordinate Location { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public RentFrequency? RentFrequency { get; set; }
        public bool UnderOffer { get; set; }
        public TenancyData Tenancy { get; set; }
        public StreetViewDataModel StreetViewData { get; set; }
        public long QueryTime { get; set; }
        public DateTime? ClosingDate { get; set; }
        public bool? HasUserNotedInterest { get; set; }
        public RegionType? RegionType { get; set; }
        public string TimeZone { get; set; }
        public bool IsWithdrawn { get; set; }
        public bool Sold { get; set; }
        public PropertyFeatures Features { get; set; }
        /// <summary>
        /// Each read builds a new list from StarPoints, so changes made to the returned list are
        /// lost.
        /// </summary>
        public IList<string> StarPointsList => FormatKeyFeatures();
        public PropertyExpert PropertyExpertData { get; set; }
        public bool HasOpenDays { get; set; }
        public IList<NextOpenDay> NextOpenDays { get; set; }
        public PropertyPrice PropertyPrice { get; set; }
        public string VideoTourUrl { get; set; }
        public string Tenure { get; set; }
        public PropertyTenureDetails TenureDetails { get; set; }

        /// <summary>
        /// A null StarPoints gives an empty list, and null, empty or whitespace-only entries are
        /// dropped. Each kept entry has its first character upper-cased with the current culture
        /// and the rest left unchanged. For example, "garden with patio" becomes "Garden with
        /// patio", while " garden" stays " garden" because its first character is a space.
        /// </summary>
        private IList<string> FormatKeyFeatures()
        {
            var keyFeatures = new List<string>();

            if (StarPoints != null)
            {
                foreach (var keyFeature in StarPoints)
                {
                    if (!string.IsNullOrWhiteSpace(keyFeature))
                    {
                        // Substring(0, 1) cannot fail here, because the whitespace check
                        // guarantees at least one character.
                        var uCaseChar = keyFeature.Substring(0, 1).ToUpper();
                        var restOfString = keyFeature.Substring(1);
                        keyFeatures.Add(uCaseChar + restOfString);
                    }
                }
            }

            return keyFeatures;
        }
    }

    /// <summary>
    /// Gives gallery images an id, full and thumbnail URLs, a title and an active URL, as
    /// IGalleryImage is implemented here.
    /// </summary>
    public class SearchPropertyDetailImage : IGalleryImage
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string ThumbnailUrl { get; set; }
        public string Title { get; set; }
        public string ActiveUrl { get; set; }
    }

    /// <summary>
    /// Holds letting terms for a contract. The three blocked flags are nullable, so "not stated"
    /// differs from false, while the permitted flags and RentFrequency are non-nullable and take
    /// defaults when absent.
    /// </summary>
    public class SearchContractTenancyData
    {
        public LettingTerm Terms { get; set; }
        public DateTime? AvailableFrom { get; set; }
        public Deposit Deposit { get; set; }
        public int AdditionalDeposit { get; set; }
        public Furnished Furnished { get; set; }
        public TaxBand TaxBand { get; set; }
        public bool PetsPermitted { get; set; }
        public string OtherPets { get; set; }
        public bool SmokersPermitted { get; set; }
        public bool? DhsBlocked { get; set; }
        public bool? PetsBlocked { get; set; }
        public bool? SmokersBlocked { get; set; }
        public RentFrequency RentFrequency { get; set; }
        public string RentFrequencyString { get; set; }
        public bool StudentLet { get; set; }
        public bool Shared { get; set; }
    }
}
