/*
 * Time zones serialised through Newtonsoft.Json as strings rather than numbers. Each member's
 * EnumMember value gives the text written and read, which is an IANA zone id such as
 * "Europe/London" or the placeholder "Not Set". Names drop the slash and underscore of the id, as
 * with AmericaLosAngeles. Values run from 0 upward, but an explicit jump leaves one integer
 * unused.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Dranono.Mobile.Services.Common.Enums
{
	/// <summary>
	/// StringEnumConverter uses the EnumMember values, so JSON carries the strings. Renaming a
	/// member does not change its JSON form, but editing a Value string does.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter))]
	public enum IanaTimeZone
	{
		/// <summary>
		/// NotSet is 0 and the default, and it serialises as "Not Set", which is not an IANA id.
		/// </summary>
		[EnumMember(Value = "Not Set")]
		NotSet,
		[EnumMember(Value = "Europe/London")]
		EuropeLondon,
		[EnumMember(Value = "Australia/Perth")]
		AustraliaPerth,
		[EnumMember(Value = "Australia/Eucla")]
		AustraliaEucla,
		[EnumMember(Value = "Australia/Adelaide")]
		AustraliaAdelaide,
		[EnumMember(Value = "Australia/Broken_Hill")]
		AustraliaBrokenHill,
		[EnumMember(Value = "Australia/Darwin")]
		AustraliaDarwin,
		[EnumMember(Value = "Australia/Brisbane")]
		AustraliaBrisbane,
		[EnumMember(Value = "Australia/Currie")]
		AustraliaCurrie,
		[EnumMember(Value = "Australia/Hobart")]
		AustraliaHobart,
		[EnumMember(Value = "Australia/Lindeman")]
		AustraliaLindeman,
		[EnumMember(Value = "Australia/Melbourne")]
		AustraliaMelbourne,
		[EnumMember(Value = "Australia/Sydney")]
		AustraliaSydney,
		[EnumMember(Value = "Australia/Lord_Howe")]
		AustraliaLordHowe,
		[EnumMember(Value = "Antarctica/Macquarie")]
		AntarcticaMacquarie,
		[EnumMember(Value = "America/Los_Angeles")]
		AmericaLosAngeles,
		[EnumMember(Value = "America/New_York")]
		AmericaNewYork,
		[EnumMember(Value = "America/Detroit")]
		AmericaDetroit,
		[EnumMember(Value = "America/Kentucky/Louisville")]
		AmericaKentuckyLouisville,
		[EnumMember(Value = "America/Kentucky/Monticello")]
		AmericaKentuckyMonticello,
		[EnumMember(Value = "America/Indiana/Indianapolis")]
		AmericaIndianaIndianapolis,
		[EnumMember(Value = "America/Indiana/Vincennes")]
		AmericaIndianaVincennes,
		[EnumMember(Value = "America/Indiana/Winamac")]
		AmericaIndianaWinamac,
		[EnumMember(Value = "America/Indiana/Marengo")]
		AmericaIndianaMarengo,
		[EnumMember(Value = "America/Indiana/Petersburg")]
		AmericaIndianaPetersburg,
		[EnumMember(Value = "America/Indiana/Vevay")]
		AmericaIndianaVevay,
		[EnumMember(Value = "America/Chicago")]
		AmericaChicago,
		[EnumMember(Value = "America/Indiana/Tell_City")]
		AmericaIndianaTellCity,
		[EnumMember(Value = "America/Indiana/Knox")]
		AmericaIndianaKnox,
		[EnumMember(Value = "America/Menominee")]
		AmericaMenominee,
		[EnumMember(Value = "America/North_Dakota/Center")]
		AmericaNorthDakotaCenter,
		[EnumMember(Value = "America/North_Dakota/New_Salem")]
		AmericaNorthDakotaNewSalem,
		[EnumMember(Value = "America/North_Dakota/Beulah")]
		AmericaNorthDakotaBeulah,
		[EnumMember(Value = "America/Boise")]
		AmericaBoise,
		[EnumMember(Value = "America/Phoenix")]
		AmericaPhoenix,
		/// <summary>
		/// Counting from NotSet at 0, AmericaPhoenix is 34. The explicit 36 leaves 35 with no
		/// member, and the members that follow continue from 37 up to AmericaDenver at 44.
		/// </summary>
		[EnumMember(Value = "America/Anchorage")]
		AmericaAnchorage = 36,
		[EnumMember(Value = "America/Juneau")]
		AmericaJuneau,
		[EnumMember(Value = "America/Sitka")]
		AmericaSitka,
		[EnumMember(Value = "America/Yakutat")]
		AmericaYakutat,
		[EnumMember(Value = "America/Nome")]
		AmericaNome,
		[EnumMember(Value = "America/Adak")]
		AmericaAdak,
		[EnumMember(Value = "America/Metlakatla")]
		AmericaMetlakatla,
		[EnumMember(Value = "Pacific/Honolulu")]
		PacificHonolulu,
		[EnumMember(Value = "America/Denver")]
		AmericaDenver
	}
}
