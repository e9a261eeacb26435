/*
 * Converts enum values into display text, and converts between related enums and between month
 * counts and index codes. The ToFriendly overloads, most on nullable enums, compare against each
 * named member and return a fixed label. All of them except the SearchFilterType overload return
 * an empty string for null or an unmatched value. Other helpers map tenant-specific enums to
 * general ones, parse tenant employment labels back to their enum, and turn letting terms and
 * break clauses into numbers and back. These fall back to None, 0 or SixMonths when the input is
 * unknown.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dranono.Mobile.Services.Common.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// Several labels use the typographic apostrophe ’, not the straight one, so comparing them
        /// with typed text containing ' will fail. These labels become dictionary keys in
        /// AppointmentCancellationReasonHelper, so they must stay distinct from one another.
        /// </summary>
        public static string ToFriendly(this AppointmentCancellationReasonType reason)
        {
            switch (reason)
            {
                case AppointmentCancellationReasonType.ListingWithAnotherAgent:
                    return "I’ve booked with another agent";
                case AppointmentCancellationReasonType.BookedInError:
                    return "Booked in error";
                case AppointmentCancellationReasonType.NoLongerInterested:
                    return "I’m no longer available";
                case AppointmentCancellationReasonType.Other:
                    return "Other";
                case AppointmentCancellationReasonType.DifferentTypeOfValuation:
                    return "I need a different type of valuation";
                case AppointmentCancellationReasonType.Reschedule:
                    return "I need to reschedule";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The nullable overload turns null into "" and passes any other value to the non-nullable
        /// overload above.
        /// </summary>
        public static string ToFriendly(this AppointmentCancellationReasonType? reason)
        {
            if (reason == null)
                return "";

            return reason.Value.ToFriendly();
        }

        /// <summary>
        /// Each == against a nullable is a lifted comparison that is false for null, so null falls
        /// through to "". None itself gets the label "None", not "".
        /// </summary>
        public static string ToFriendly(this AvailabilityTypes? value)
        {

            if (value == AvailabilityTypes.None)
                return "None";

            if (value == AvailabilityTypes.RepeatedDay)
                return "Repeated";

            if (value == AvailabilityTypes.OneOff)
                return "One-off";

            if (value == AvailabilityTypes.OpenDay)
                return "Open days";

            return "";
        }

        /// <summary>
        /// A null value matches no case label in the switch, so it ends in default and gives "".
        /// </summary>
        public static string ToFriendly(this ContactNumberType? value)
        {
            switch (value)
            {
                case ContactNumberType.Home:
                    return "Home";
                case ContactNumberType.Mobile:
                    return "Mobile";
                case ContactNumberType.Other:
                    return "Other";
                default:
                    return "";
            }
        }

        public static string ToFriendly(this CouncilTaxBand? value)
        {
            if (value == CouncilTaxBand.A)
                return "A";

            if (value == CouncilTaxBand.B)
                return "B";

            if (value == CouncilTaxBand.C)
                return "C";

            if (value == CouncilTaxBand.D)
                return "D";

            if (value == CouncilTaxBand.E)
                return "E";

            if (value == CouncilTaxBand.F)
                return "F";

            if (value == CouncilTaxBand.G)
                return "G";

            if (value == CouncilTaxBand.H)
                return "H";

            if (value == CouncilTaxBand.I)
                return "I";

            return "";
        }

        /// <summary>
        /// Returns the number of months of deposit as a bare string with no unit, for example
        /// OneAndHalfMonths gives "1.5".
        /// </summary>
        public static string ToFriendly(this DepositAmount? value)
        {
            if (value == DepositAmount.OneMonth)
                return "1";

            if (value == DepositAmount.OneAndHalfMonths)
                return "1.5";

            if (value == DepositAmount.TwoMonths)
                return "2";

            return "";
        }

        /// <summary>
        /// Unemployed shows as "Not Working". DSS exists only in this enum and has no
        /// TenantEmploymentStatus counterpart.
        /// </summary>
        public static string ToFriendly(this EmploymentStatus? value)
        {
            switch (value)
            {
                case EmploymentStatus.Employed:
                    return "Employed";
                case EmploymentStatus.SelfEmployed:
                    return "Self Employed";
                case EmploymentStatus.Retired:
                    return "Retired";
                case EmploymentStatus.Student:
                    return "Student";
                case EmploymentStatus.DSS:
                    return "DSS";
                case EmploymentStatus.Unemployed:
                    return "Not Working";
                default:
                    return "";
            }
        }

        /// <summary>
        /// These five labels are the exact strings EmploymentStatusFromFriendly parses. A label
        /// change here must be made there as well, or the round trip returns None.
        /// </summary>
        public static string ToFriendly(this TenantEmploymentStatus? value)
        {
            switch (value)
            {
                case TenantEmploymentStatus.Employed:
                    return "Employed";
                case TenantEmploymentStatus.SelfEmployed:
                    return "Self Employed";
                case TenantEmploymentStatus.Retired:
                    return "Retired";
                case TenantEmploymentStatus.Student:
                    return "Student";
                case TenantEmploymentStatus.Unemployed:
                    return "Not Working";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the codes 1, 2, 3, 4 and 6, with no status giving 5. Null, None and any unlisted
        /// value give 0.
        /// </summary>
        public static int EmploymentStatusToInt(TenantEmploymentStatus? value)
        {
            if (value != null)
            {
                switch (value)
                {
                    case TenantEmploymentStatus.Employed:
                        return 1;
                    case TenantEmploymentStatus.SelfEmployed:
                        return 2;
                    case TenantEmploymentStatus.Retired:
                        return 3;
                    case TenantEmploymentStatus.Student:
                        return 4;
                    case TenantEmploymentStatus.Unemployed:
                        return 6;
                }
            }
            return 0;
        }

        /// <summary>
        /// The match is exact and case-sensitive, so "employed" or a null string hits default and
        /// returns None. For the five labelled statuses,
        /// EmploymentStatusFromFriendly(ToFriendly(s)) returns s.
        /// </summary>
        public static TenantEmploymentStatus EmploymentStatusFromFriendly(string value)
        {
            switch (value)
            {
                case "Employed":
                    return TenantEmploymentStatus.Employed;
                case "Self Employed":
                    return TenantEmploymentStatus.SelfEmployed;
                case "Retired":
                    return TenantEmploymentStatus.Retired;
                case "Student":
                    return TenantEmploymentStatus.Student;
                case "Not Working":
                    return TenantEmploymentStatus.Unemployed;
                default:
                    return TenantEmploymentStatus.None;
            }
        }

        /// <summary>
        /// Maps each tenant status to the member with the same name. Null or an unlisted value,
        /// None included, gives EmploymentStatus.None.
        /// </summary>
        public static EmploymentStatus ConvertTenantToEmployment(TenantEmploymentStatus? status)
        {
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case TenantEmploymentStatus.Employed:
                        return EmploymentStatus.Employed;
                    case TenantEmploymentStatus.SelfEmployed:
                        return EmploymentStatus.SelfEmployed;
                    case TenantEmploymentStatus.Retired:
                        return EmploymentStatus.Retired;
                    case TenantEmploymentStatus.Student:
                        return EmploymentStatus.Student;
                    case TenantEmploymentStatus.Unemployed:
                        return EmploymentStatus.Unemployed;
                }
            }

            return EmploymentStatus.None;
        }

        /// <summary>
        /// Unlike the other overloads, an unmatched value returns its enum member name through
        /// ToString, and null returns null rather than "".
        /// </summary>
        public static string ToFriendly(this SearchFilterType? value)
        {
            if (value == SearchFilterType.AdditionalFilters)
                return "Additional Filters";

            if (value == SearchFilterType.PropertyStatus)
                return "Property Status";

            return value?.ToString();
        }

        public static string ToFriendly(this Furnishing? value)
        {
            if (value == Furnishing.Furnished)
                return "Furnished";

            if (value == Furnishing.PartFurnished)
                return "Part Furnished";

            if (value == Furnishing.Unfurnished)
                return "Unfurnished";

            return "";
        }

        /// <summary>
        /// This overload takes a non-nullable value. Unmatched values give string.Empty, which
        /// equals "".
        /// </summary>
        public static string ToFriendly(this InstructionSourceType value)
        {
            switch (value)
            {
                case InstructionSourceType.Other:
                    return "Other";
                case InstructionSourceType.Radio:
                    return "Radio";
                case InstructionSourceType.GoogleSearch:
                    return "Google search";
                case InstructionSourceType.BoardAtProperty:
                    return "Board at a property";
                case InstructionSourceType.FriendFamilyRecommendation:
                    return "Friend/Family recommendation";
                case InstructionSourceType.PressAdvert:
                    return "Press advert";
                case InstructionSourceType.Tv:
                    return "TV";
                case InstructionSourceType.OnlineBannerAdverts:
                    return "Online banner adverts";
                case InstructionSourceType.UsedUsBefore:
                    return "Used us before";
                case InstructionSourceType.Leaflets:
                    return "Leaflets";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns a unit symbol, except Acres, which is spelled as a word. Null or an unlisted
        /// unit gives "".
        /// </summary>
        public static string ToFriendly(this LandAreaUnitEnum? value)
        {
            if (value == LandAreaUnitEnum.SquareMetres)
                return "m²";

            if (value == LandAreaUnitEnum.SquareFeet)
                return "ft²";

            if (value == LandAreaUnitEnum.SquareYards)
                return "yd²";

            if (value == LandAreaUnitEnum.Acres)
                return "acres";

            if (value == LandAreaUnitEnum.SquareMiles)
                return "mile²";
            if (value == LandAreaUnitEnum.Hectares)
                return "ha";

            return "";
        }

        /// <summary>
        /// OneYearOrMore is shown as "12+ months". The V2 overload below has separate, fixed terms.
        /// </summary>
        public static string ToFriendly(this LettingTerm? value)
        {
            if (value == LettingTerm.SixMonths)
                return "6 months";

            if (value == LettingTerm.OneYearOrMore)
                return "12+ months";

            return "";
        }

        public static string ToFriendly(this LettingTermV2? value)
        {
            if (value == LettingTermV2.SixMonths)
                return "6 months";
            if (value == LettingTermV2.TwelveMonths)
                return "12 months";
            if (value == LettingTermV2.EighteenMonths)
                return "18 months";
            if (value == LettingTermV2.TwentyFourMonths)
                return "24 months";
            if (value == LettingTermV2.ThirtyMonths)
                return "30 months";
            if (value == LettingTermV2.ThirtySixMonths)
                return "36 months";
            return "";
        }

        /// <summary>
        /// Turns a month count into LettingTermV2. Null and any count other
        /// than 6, 12, 18, 24, 30 or 36 fall back to SixMonths, so an invalid term looks like a
        /// real six-month choice.
        /// </summary>
        public static LettingTermV2 MonthsToLettingTerm(int? term)
        {
            // Round trip with LettingTermToMonths: 24 gives TwentyFourMonths and then 24 again,
            // while 9 gives SixMonths and comes back as 6.
            if (term != null)
            {
                switch (term)
                {
                    case 6:
                        return LettingTermV2.SixMonths;
                    case 12:
                        return LettingTermV2.TwelveMonths;
                    case 18:
                        return LettingTermV2.EighteenMonths;
                    case 24:
                        return LettingTermV2.TwentyFourMonths;
                    case 30:
                        return LettingTermV2.ThirtyMonths;
                    case 36:
                        return LettingTermV2.ThirtySixMonths;
                }
            }
            return LettingTermV2.SixMonths;
        }

        /// <summary>
        /// Inverse of MonthsToLettingTerm. Unlisted values fall back to 6 months, matching that
        /// method's default.
        /// </summary>
        public static int LettingTermToMonths(LettingTermV2 term)
        {
            switch (term)
            {
                case LettingTermV2.SixMonths:
                    return 6;
                case LettingTermV2.TwelveMonths:
                    return 12;
                case LettingTermV2.EighteenMonths:
                    return 18;
                case LettingTermV2.TwentyFourMonths:
                    return 24;
                case LettingTermV2.ThirtyMonths:
                    return 30;
                case LettingTermV2.ThirtySixMonths:
                    return 36;
            }
            return 6;
        }

        /// <summary>
        /// Turns a break clause in months into an index, which is the months divided by 6 for 0 to
        /// 30. For example 18 gives 3. Null, 36 or any other count gives 0, the same as a 0-month
        /// clause.
        /// </summary>
        public static int BreakClauseToInt(int? breakClause)
        {
            if (breakClause != null)
            {
                switch (breakClause)
                {
                    case 0:
                        return 0;
                    case 6:
                        return 1;
                    case 12:
                        return 2;
                    case 18:
                        return 3;
                    case 24:
                        return 4;
                    case 30:
                        return 5;
                }
            }

            return 0;
        }

        /// <summary>
        /// Inverse of BreakClauseToInt: index times 6 for 0 to 5, so 4 gives 24. Any other index,
        /// or null, gives 0, so only 0, 6, 12, 18, 24 and 30 survive a round trip.
        /// </summary>
        public static int IntToBreakClause(int? breakClause)
        {
            if (breakClause != null)
            {
                switch (breakClause)
                {
                    case 0:
                        return 0;
                    case 1:
                        return 6;
                    case 2:
                        return 12;
                    case 3:
                        return 18;
                    case 4:
                        return 24;
                    case 5:
                        return 30;
                }
            }
            return 0;
        }

        public static string ToFriendly(this MortgageAgreementStatus? value)
        {
            switch (value)
            {
                case MortgageAgreementStatus.AgreedInPrinciple:
                    return "Agreed in principle";
                case MortgageAgreementStatus.NotYetArranged:
                    return "Not yet arranged";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Some labels differ from the enum names, e.g. Pay4Later is shown as "Close Brothers" and
        /// DranonoDeferredPayment as "Dranono".
        /// </summary>
        public static string ToFriendly(this PaymentMethod? value)
        {
            switch (value)
            {
                case PaymentMethod.Card:
                    return "Card";
                case PaymentMethod.Pay4Later:
                    return "Close Brothers";
                case PaymentMethod.RateSetter:
                    return "RateSetter";
                case PaymentMethod.CommBankCard:
                    return "CommBankCard";
                case PaymentMethod.RealexCard:
                    return "RealexCard";
                case PaymentMethod.DranonoDeferredPayment:
                    return "Dranono";
                case PaymentMethod.Duologi:
                    return "Duologi";
                default:
                    return "";
            }
        }

        public static string ToFriendly(this PetOptions? value)
        {
            switch (value)
            {
                case PetOptions.Yes:
                    return "Yes";
                case PetOptions.No:
                    return "No";
                case PetOptions.Other:
                    return "Other";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The SSTC label comes from the SaleProgressStrings constant, while the other two labels
        /// are literals.
        /// </summary>
        public static string ToFriendly(this SaleProgressOption? value)
        {
            if (value == SaleProgressOption.NotOnTheMarket)
                return "Not on the market";

            if (value == SaleProgressOption.OnTheMarket)
                return "On the market";

            if (value == SaleProgressOption.SSTC)
                return SaleProgressStrings.SaleProgressSSTC;

            return "";
        }

        /// <summary>
        /// Covers twelve named ownership types. Null or an unlisted value gives "".
        /// </summary>
        public static string ToFriendly(this SellerOwnership? value)
        {
            switch (value)
            {
                case SellerOwnership.OwnerOccupier:
                    return "Owner and Occupier";
                case SellerOwnership.Landlord:
                    return "Landlord";
                case SellerOwnership.Inherited:
                    return "Inherited";
                case SellerOwnership.Investor:
                    return "Investor";
                case SellerOwnership.HolidayHomeOwner:
                    return "Holiday Home Owner";
                case SellerOwnership.Executor:
                    return "Executor";
                case SellerOwnership.PowerOfAttorney:
                    return "Power Of Attorney";
                case SellerOwnership.NonUKResident:
                    return "Non-UK-Resident";
                case SellerOwnership.Company:
                    return "Company";
                case SellerOwnership.Trust:
                    return "Trust";
                case SellerOwnership.Partnership:
                    return "Partnership";
                case SellerOwnership.Other:
                    return "Other";
                default:
                    return "";
            }
        }

        public static string ToFriendly(this ServiceLevel? value)
        {
            if (value == ServiceLevel.TenantFind)
                return "Tenant Find";

            if (value == ServiceLevel.RentCollect)
                return "Rent Collect";

            if (value == ServiceLevel.FullyManaged)
                return "Fully Managed";

            return "";
        }

        public static string ToFriendly(this TenantTraderType? value)
        {
            if (value == TenantTraderType.LimitedCompany)
                return "Limited Company";

            if (value == TenantTraderType.SoleTrader)
                return "Sole Trader";

            return "";
        }

        /// <summary>
        /// Null or an unmatched tenant trader type, None included, gives TraderType.None.
        /// </summary>
        public static TraderType ConvertTenantToTraderType(TenantTraderType? type)
        {
            if (type != null)
            {
                switch (type)
                {
                    case TenantTraderType.LimitedCompany:
                        return TraderType.LimitedCompany;
                    case TenantTraderType.SoleTrader:
                        return TraderType.SoleTrader;
                }
            }

            return TraderType.None;
        }

        public static string ToFriendly(this ViewingPurpose? value)
        {
            if (value == ViewingPurpose.ToOccupy)
                return "To Occupy";

            if (value == ViewingPurpose.DevelopmentOpportunity)
                return "Development Opportunity";

            if (value == ViewingPurpose.Investment)
                return "Investment";

            return "";
        }

        /// <summary>
        /// Enumerates every defined ViewingPurpose through Enum.GetValues, which returns them
        /// ordered by underlying value. It drops those in ukSkipList and keys the rest by label. A
        /// member that ToFriendly does not label gets the key "". Two such members would make
        /// ToDictionary throw on the duplicate key.
        /// </summary>
        public static Dictionary<string, ViewingPurpose> GetViewingPurposeDictionary()
        {
            var ukSkipList = new List<ViewingPurpose>
            {
                ViewingPurpose.DevelopmentOpportunity
            };

            return System.Enum.GetValues(typeof(ViewingPurpose)).Cast<ViewingPurpose>()
                                       .Where(t => !ukSkipList.Contains(t))
                                       .ToDictionary(vp => ((ViewingPurpose?)vp).ToFriendly(), vp => vp);
        }
    }
}
