namespace Dranono.Mobile.Services.Property.Enums
{
	/// <summary>
	/// Numbers are explicit, so a zero value means PreActive rather than an unset status.
	/// </summary>
	public enum PropertyStatus
	{
		PreActive = 0,
		Active = 1,
		Removed = 2,
		UnderOfferNotMarketed = 3,
		LetAgreed = 4,
		SaleAgreed = 5
	}
}
