namespace Dranono.Mobile.Services.Property.Enums
{
	/// <summary>
	/// Band letters map to 1 to 9; zero is undefined.
	/// </summary>
	public enum TaxBand
	{
		A = 1,
		B = 2,
		C = 3,
		D = 4,
		E = 5,
		F = 6,
		G = 7,
		H = 8,
		I = 9
	}
}
