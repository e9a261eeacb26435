using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
	/// <summary>
	/// Declares the Refit client for three yes/no compliance checks on a property: its region
	/// check, whether customer details need confirming, and whether a compliance record exists.
	/// Each sends the options header and returns a bool.
	/// </summary>
	public interface IComplianceSalesService
	{
		[Get("/v1/regioncheck/propertyregioncheck/{propertyId}")]
		Task<ApiResponse<bool>> GetPropertyRegionCheckResult(
			[Header("PbRequestOptionsHeader")] string options,
			int propertyId);

		[Get("/v1/propertycompliance/iscustomerdetailsconfirmationrequired/{propertyId}")]
		Task<ApiResponse<bool>> GetCustomerDetailsConfirmationRequired(
			[Header("PbRequestOptionsHeader")] string options,
			int propertyId);

		[Get("/v1/propertycompliance/propertycompliancerecordexists/{propertyId}")]
		Task<ApiResponse<bool>> GetPropertyComplianceRecordExists(
			[Header("PbRequestOptionsHeader")] string options,
			int propertyId);
	}
}
