namespace Dranono.Mobile.Services.Property.Enums
{
	/// <summary>
	/// Listing kinds numbered from 1, so the default 0 names neither.
	/// </summary>
	public enum ListingType
	{
		Sell = 1,
		Let = 2
	}
}
