/*
 * Terms in six-month steps, from SixMonths at 0 to ThirtySixMonths at 5; the values are not month
 * counts.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum LettingTermV2
	{
		SixMonths,
		TwelveMonths,
		EighteenMonths,
		TwentyFourMonths,
		ThirtyMonths,
		ThirtySixMonths
	}
}
