/*
 * None is 0 and the default, then LimitedCompany 1 and SoleTrader 2.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum TenantTraderType
	{
		None,
		LimitedCompany,
		SoleTrader
	}
}
