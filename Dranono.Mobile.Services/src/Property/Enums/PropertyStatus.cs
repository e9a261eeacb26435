namespace Dranono.Mobile.Services.Property.Enums
{
	/// <summary>
	/// Numbers are explicit, so a zero value means PreActive rather than an unset status.
	/// </summary>
	public enum PropertyStatus
	{
		PreActive = 0,
		Active = 1,
		Removed = 2,
		UnderOfferNotMarketed = 3,
		LetAgreed = 4,
		SaleAgreed = 5,

		/// <summary>
		/// Names the view models give the statuses that WorkFlowStepTypeRulesService.Status returns.
		/// </summary>
		TooNew = PreActive,
		NotYetInstructed = PreActive,
		Draft = Active,
		Withdrawn = Removed,
		Invisible = Removed,
		Committed = UnderOfferNotMarketed,
		Let = LetAgreed,
		RentAccepted = LetAgreed,
		Sold = SaleAgreed
	}
}
