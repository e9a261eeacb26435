/*
 * Area units numbered 0 to 5; SquareMetres is the default value.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum LandAreaUnitEnum
	{
		SquareMetres,
		SquareFeet,
		SquareYards,
		Acres,
		SquareMiles,
		Hectares
	}
}
