/*
 * Holds one settable, process-wide static string that stays null until something assigns it.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public static class SaleProgressStrings
	{
		public static string SaleProgressSSTC { get; set; }
    }
}
