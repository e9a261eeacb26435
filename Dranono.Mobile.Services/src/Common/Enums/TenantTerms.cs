/*
 * Each value is its term in months; for example, TwelveMonths is 12.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum TenantTerms
	{
		SixMonths = 6,
		TwelveMonths = 12,
		EighteenMonths = 18,
		TwentyFourMonths = 24
	}
}
