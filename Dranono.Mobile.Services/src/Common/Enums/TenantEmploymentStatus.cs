/*
 * None 0 to Student 4; Unemployed is 6, leaving 5 unnamed.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum TenantEmploymentStatus
	{
		None,
		Employed,
		SelfEmployed,
		Retired,
		Student,
		Unemployed = 6
	}
}
