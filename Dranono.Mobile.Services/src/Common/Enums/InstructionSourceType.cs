/*
 * Where an instruction came from; Other is first, so it is 0 and the default.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public enum InstructionSourceType
	{
		Other,
		Radio,
		GoogleSearch,
		BoardAtProperty,
		FriendFamilyRecommendation,
		PressAdvert,
		Tv,
		OnlineBannerAdverts,
		UsedUsBefore,
		Leaflets
	}
}
