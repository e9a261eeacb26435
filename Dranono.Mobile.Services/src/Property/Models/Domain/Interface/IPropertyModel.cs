using System;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Models;
using Dranono.Mobile.Services.Offers.Enums;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Services.Property.Models.Domain.Interface
{
	/// <summary>
	/// Describes a property as the domain layer sees it: address parts, publish and exchange dates,
	/// price, rent and timezone details, and flags for its selling state. The get-only members
	/// (IsForSale, IsLive, IsCompleted, IsPublished, IsExchanged, IsSoldOrCompleted,
	/// HadOrHavingValuation, ExtendedPriceQualifier, PublishDateExtended) cannot be set through
	/// this interface, so each implementer supplies them.
	/// </summary>
	public interface IPropertyModel
	{
		int Id { get; set; }
		string Address { get; set; }
		string AddressLine1 { get; set; }
		string AddressLine2 { get; set; }
		string AddressTown { get; set; }
		string AddressCounty { get; set; }
		string AddressCountry { get; set; }
		string AddressPostcode { get; set; }

		/// <summary>
		/// Nullable, so an unpublished property can have no date.
		/// </summary>
		DateTime? PublishDate { get; set; }
		WorkflowStepType LastActionCompleted { get; set; }
		DateTime? ContractsExchangedDate { get; set; }

		RentFrequency? RentFrequency { get; set; }
		PriceQualifier PriceQualifier { get; set; }
		bool HasAccompaniedViewings { get; set; }

		string MarketPriceFormatted { get; set; }
		IanaTimeZone PropertyTimeZone { get; set; }

		/// <summary>
		/// Advert prices are whole numbers, while MarketingPrice is decimal.
		/// </summary>
		int MinAdvertPrice { get; set; }

		int MaxAdvertPrice { get; set; }
		string ImageUrl { get; set; }
		decimal MarketingPrice { get; set; }
		bool IsToLet { get; set; }
		/// <summary>
		/// Read-only, unlike the settable IsToLet.
		/// </summary>
		bool IsForSale { get; }
		string RegionType { get; set; }

		DateTimeExtended PublishDateExtended { get; }
		bool IsLive { get; }
		bool IsCompleted { get; }
		bool IsPublished { get; }
		bool IsExchanged { get; }
		bool IsSoldOrCompleted { get; }
        bool HadOrHavingValuation { get; }
        string ExtendedPriceQualifier { get; }
    }
}
