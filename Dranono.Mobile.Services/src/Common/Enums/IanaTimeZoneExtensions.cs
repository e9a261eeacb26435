/*
 * Converts between the IanaTimeZone enum and its text form. For every member except NotSet, that
 * text is the standard IANA tz identifier, for example AustraliaBrokenHill and
 * "Australia/Broken_Hill". ToFriendlyString and Parse are mirror switches over the same pairs, so
 * a new enum member needs a case in both, or it throws in one direction. TryParse wraps Parse and
 * turns any failure into false.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
	public static class IanaTimeZoneExtensions
	{
		/// <summary>
		/// Any enum value without a case, such as an arbitrary integer cast to IanaTimeZone,
		/// reaches the default and throws ArgumentException naming the enumValue parameter.
		/// </summary>
		public static string ToFriendlyString(this IanaTimeZone enumValue)
		{
			switch (enumValue)
			{
				// NotSet maps to "Not Set", the only text here that is not an IANA identifier;
				// Parse maps it back to NotSet.
				case IanaTimeZone.NotSet:
					return "Not Set";
                case IanaTimeZone.EuropeLondon:
                    return "Europe/London";
                case IanaTimeZone.AustraliaPerth:
                    return "Australia/Perth";
                case IanaTimeZone.AustraliaEucla:
                    return "Australia/Eucla";
                case IanaTimeZone.AustraliaAdelaide:
                    return "Australia/Adelaide";
                // IANA names use underscores in place of spaces, so BrokenHill becomes
                // "Broken_Hill" and LordHowe becomes "Lord_Howe".
                case IanaTimeZone.AustraliaBrokenHill:
                    return "Australia/Broken_Hill";
                case IanaTimeZone.AustraliaDarwin:
                    return "Australia/Darwin";
                case IanaTimeZone.AustraliaBrisbane:
                    return "Australia/Brisbane";
                case IanaTimeZone.AustraliaCurrie:
                    return "Australia/Currie";
                case IanaTimeZone.AustraliaHobart:
                    return "Australia/Hobart";
                case IanaTimeZone.AustraliaLindeman:
                    return "Australia/Lindeman";
                case IanaTimeZone.AustraliaMelbourne:
                    return "Australia/Melbourne";
				case IanaTimeZone.AustraliaSydney:
					return "Australia/Sydney";
				case IanaTimeZone.AustraliaLordHowe:
					return "Australia/Lord_Howe";
				case IanaTimeZone.AntarcticaMacquarie:
					return "Antarctica/Macquarie";
				case IanaTimeZone.AmericaLosAngeles:
					return "America/Los_Angeles";
				case IanaTimeZone.AmericaNewYork:
					return "America/New_York";
				case IanaTimeZone.AmericaDetroit:
					return "America/Detroit";
				// Some US identifiers have three segments, such as "America/Kentucky/Louisville",
				// and the whole path is returned as one string.
				case IanaTimeZone.AmericaKentuckyLouisville:
					return "America/Kentucky/Louisville";
				case IanaTimeZone.AmericaKentuckyMonticello:
					return "America/Kentucky/Monticello";
				case IanaTimeZone.AmericaIndianaIndianapolis:
					return "America/Indiana/Indianapolis";
				case IanaTimeZone.AmericaIndianaVincennes:
					return "America/Indiana/Vincennes";
				case IanaTimeZone.AmericaIndianaWinamac:
					return "America/Indiana/Winamac";
				case IanaTimeZone.AmericaIndianaMarengo:
					return "America/Indiana/Marengo";
				case IanaTimeZone.AmericaIndianaPetersburg:
					return "America/Indiana/Petersburg";
				case IanaTimeZone.AmericaIndianaVevay:
					return "America/Indiana/Vevay";
				case IanaTimeZone.AmericaChicago:
					return "America/Chicago";
				case IanaTimeZone.AmericaIndianaTellCity:
					return "America/Indiana/Tell_City";
				case IanaTimeZone.AmericaIndianaKnox:
					return "America/Indiana/Knox";
				case IanaTimeZone.AmericaMenominee:
					return "America/Menominee";
				case IanaTimeZone.AmericaNorthDakotaCenter:
					return "America/North_Dakota/Center";
				case IanaTimeZone.AmericaNorthDakotaNewSalem:
					return "America/North_Dakota/New_Salem";
				case IanaTimeZone.AmericaNorthDakotaBeulah:
					return "America/North_Dakota/Beulah";
				case IanaTimeZone.AmericaBoise:
					return "America/Boise";
				case IanaTimeZone.AmericaPhoenix:
					return "America/Phoenix";
				case IanaTimeZone.AmericaAnchorage:
					return "America/Anchorage";
				case IanaTimeZone.AmericaJuneau:
					return "America/Juneau";
				case IanaTimeZone.AmericaSitka:
					return "America/Sitka";
				case IanaTimeZone.AmericaYakutat:
					return "America/Yakutat";
				case IanaTimeZone.AmericaNome:
					return "America/Nome";
				case IanaTimeZone.AmericaAdak:
					return "America/Adak";
				case IanaTimeZone.AmericaMetlakatla:
					return "America/Metlakatla";
				case IanaTimeZone.PacificHonolulu:
					return "Pacific/Honolulu";
				case IanaTimeZone.AmericaDenver:
					return "America/Denver";

				default:
					throw new System.ArgumentException("Invalid TimeZone", nameof(enumValue));
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive. "europe/london", or "Europe/London" with a
		/// trailing space, matches no case and throws. A null value also matches no case and falls
		/// to the default.
		/// </summary>
		public static IanaTimeZone Parse(this string value)
		{
			switch (value)
			{
				// Every string ToFriendlyString returns is accepted here, so each listed member
				// round-trips through both methods.
				case "Not Set":
					return IanaTimeZone.NotSet;
                case "Europe/London":
                    return IanaTimeZone.EuropeLondon;
                case "Australia/Perth":
                    return IanaTimeZone.AustraliaPerth;
                case "Australia/Eucla":
                    return IanaTimeZone.AustraliaEucla;
                case "Australia/Adelaide":
                    return IanaTimeZone.AustraliaAdelaide;
                case "Australia/Broken_Hill":
                    return IanaTimeZone.AustraliaBrokenHill;
                case "Australia/Darwin":
                    return IanaTimeZone.AustraliaDarwin;
                case "Australia/Brisbane":
                    return IanaTimeZone.AustraliaBrisbane;
                case "Australia/Currie":
                    return IanaTimeZone.AustraliaCurrie;
                case "Australia/Hobart":
                    return IanaTimeZone.AustraliaHobart;
                case "Australia/Lindeman":
                    return IanaTimeZone.AustraliaLindeman;
                case "Australia/Melbourne":
                    return IanaTimeZone.AustraliaMelbourne;
				case "Australia/Sydney":
					return IanaTimeZone.AustraliaSydney;
				case "Australia/Lord_Howe":
					return IanaTimeZone.AustraliaLordHowe;
				case "Antarctica/Macquarie":
					return IanaTimeZone.AntarcticaMacquarie;
				case "America/Los_Angeles":
					return IanaTimeZone.AmericaLosAngeles;
				case "America/New_York":
					return IanaTimeZone.AmericaNewYork;
				case "America/Detroit":
					return IanaTimeZone.AmericaDetroit;
				case "America/Kentucky/Louisville":
					return IanaTimeZone.AmericaKentuckyLouisville;
				case "America/Kentucky/Monticello":
					return IanaTimeZone.AmericaKentuckyMonticello;
				case "America/Indiana/Indianapolis":
					return IanaTimeZone.AmericaIndianaIndianapolis;
				case "America/Indiana/Vincennes":
					return IanaTimeZone.AmericaIndianaVincennes;
				case "America/Indiana/Winamac":
					return IanaTimeZone.AmericaIndianaWinamac;
				case "America/Indiana/Marengo":
					return IanaTimeZone.AmericaIndianaMarengo;
				case "America/Indiana/Petersburg":
					return IanaTimeZone.AmericaIndianaPetersburg;
				case "America/Indiana/Vevay":
					return IanaTimeZone.AmericaIndianaVevay;
				case "America/Chicago":
					return IanaTimeZone.AmericaChicago;
				case "America/Indiana/Tell_City":
					return IanaTimeZone.AmericaIndianaTellCity;
				case "America/Indiana/Knox":
					return IanaTimeZone.AmericaIndianaKnox;
				case "America/Menominee":
					return IanaTimeZone.AmericaMenominee;
				case "America/North_Dakota/Center":
					return IanaTimeZone.AmericaNorthDakotaCenter;
				case "America/North_Dakota/New_Salem":
					return IanaTimeZone.AmericaNorthDakotaNewSalem;
				case "America/North_Dakota/Beulah":
					return IanaTimeZone.AmericaNorthDakotaBeulah;
				case "America/Boise":
					return IanaTimeZone.AmericaBoise;
				case "America/Phoenix":
					return IanaTimeZone.AmericaPhoenix;
				case "America/Anchorage":
					return IanaTimeZone.AmericaAnchorage;
				case "America/Juneau":
					return IanaTimeZone.AmericaJuneau;
				case "America/Sitka":
					return IanaTimeZone.AmericaSitka;
				case "America/Yakutat":
					return IanaTimeZone.AmericaYakutat;
				case "America/Nome":
					return IanaTimeZone.AmericaNome;
				case "America/Adak":
					return IanaTimeZone.AmericaAdak;
				case "America/Metlakatla":
					return IanaTimeZone.AmericaMetlakatla;
				case "Pacific/Honolulu":
					return IanaTimeZone.PacificHonolulu;
				case "America/Denver":
					return IanaTimeZone.AmericaDenver;

				default:
					// Unlike ToFriendlyString's default, this ArgumentException puts the input
					// into its message and names no parameter.
					throw new System.ArgumentException(value + " has no matching IanaTimeZone value");
			}
		}

		/// <summary>
		/// Catches every exception from Parse, returns false and sets NotSet. Because "Not Set"
		/// itself parses to NotSet with true, callers must use the return value, not parsedValue,
		/// to tell a failed parse from a real NotSet.
		/// </summary>
		public static bool TryParse(this string value, out IanaTimeZone parsedValue)
		{
			try
			{
				parsedValue = value.Parse();
				return true;
			}
			catch
			{
				// An out parameter must be assigned on every path, so the failure path sets
				// NotSet.
				parsedValue = IanaTimeZone.NotSet;
				return false;
			}
		}
	}
}
