/*
 * Deposit sizes in months, numbered 0 to 2 starting from OneMonth.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum Deposit
	{
		OneMonth,
		OneAndHalfMonths,
		TwoMonths
	}
}
