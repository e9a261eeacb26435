/*
 * Two styling choices; None is 0 and so it is the default.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum DateDayItemStyling
	{
		None,
		Default
	}
}
