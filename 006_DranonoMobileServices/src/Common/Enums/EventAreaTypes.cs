namespace Dranono.Mobile.Services.Common.Enums
{
	/// <summary>
	/// Unknown is 0 and Other is 1; later members follow by position, so append new ones at the
	/// end.
	/// </summary>
	public enum EventAreaTypes
	{
		Unknown = 0,
		Other,
		Authentication,
		BookValuation,
		ChangePrice,
		Controls,
		Extras,
		Feedback,
		Login,
		Messages,
		Navigation,
		Negotiation,
		Offers,
		OpenDays,
		Property,
		Registration,
		Reports,
		Search,
		UserFeedback,
		UserReview,
		Viewings,
		Notifications,
		PrivacySettings,
		BlobCache,
		Diary,
		MyAccount,
        PlatformLifecycle,
        Appointments,
        WebView,
        Permissions,
        Startup,
		Home
	}
}
