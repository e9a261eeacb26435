namespace Dranono.Mobile.Services.Property.Enums
{
	/// <summary>
	/// Price qualifiers; 8 is unused. ExactPrice and Guide are aliases sharing values 3 and 2.
	/// </summary>
	public enum PriceQualifier
	{
		Default = 0,
		Poa = 1,
		GuidePrice = 2,
		FixedPrice = 3,
		OffersInExcessOf = 4,
		Oiro = 5,
		SaleByTender = 6,
		From = 7,
		SharedOwnership = 9,
		OffersOver = 10,
		PartBuyPartRent = 11,
		SharedEquity = 12,
		ExactPrice = FixedPrice,
		Guide = GuidePrice
	}
}
