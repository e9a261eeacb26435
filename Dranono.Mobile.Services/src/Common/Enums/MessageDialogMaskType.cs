/*
 * Black, Clear, None and Gradient are 0 to 3; Strong and Full are aliases of Black.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum MessageDialogMaskType
	{
		Black, Clear, None, Gradient,
		Strong = Black,
		Full = Black
	}
}
