/*
 * Maps the last completed workflow step of a property to what the app shows and decides about it.
 * It yields a PropertyStatus category, a badge's headline text, caveat phrase, text size and
 * colour, whether a badge appears at all, and yes/no checks such as live, published, exchanged or
 * sold. Each method is a stateless lookup on the step value, sometimes combined with a to-let flag
 * or a nullable date, so callers can ask in any order. A raw step name is first turned into the
 * enum by GetStepType, which yields null for names it cannot parse. The colour lookup reads named
 * brand colours from the running Xamarin.Forms application's resources, so it needs
 * Application.Current and those keys to exist.
 */
using System;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Services.Interfaces;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Services
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of callers. The display mappings are
    /// virtual so a subclass can override one of them without touching the rest.
    /// </summary>
    public class WorkFlowStepTypeRulesService : IWorkFlowStepTypeRulesService
    {
        /// <summary>
        /// Collapses the step into a coarse status bucket. Only ContractsExchanged and Completion
        /// depend on IsToLet. Any step without a case, such as Instruct or a valuation step, lands
        /// in PreActive.
        /// </summary>
        public virtual PropertyStatus Status(WorkflowStepType LastActionCompleted, bool IsToLet, DateTime? PublishDate)
        {
            switch (LastActionCompleted)
            {
                case WorkflowStepType.Publish:
                case WorkflowStepType.UnderOffer:
                case WorkflowStepType.AcceptableOffer:
                    return PropertyStatus.Active;
                case WorkflowStepType.Withdraw:
                case WorkflowStepType.Suspend:
                case WorkflowStepType.SuspendByUser:
                    return PropertyStatus.Removed;
                case WorkflowStepType.LetSubjectToContract:
                case WorkflowStepType.ApplicationReceived:
                    return PropertyStatus.LetAgreed;
                case WorkflowStepType.SoldSubjectToContract:
                    return PropertyStatus.SaleAgreed;
                case WorkflowStepType.ContractsExchanged:
                case WorkflowStepType.Completion:

                    // Both late stages are shared by sales and lettings, so the flag picks the
                    // bucket. For example, Completion with IsToLet false gives SaleAgreed, and
                    // with true gives LetAgreed.
                    if (!IsToLet)
                        return PropertyStatus.SaleAgreed;

                    return PropertyStatus.LetAgreed;
                case WorkflowStepType.AcceptableOfferNotMarketed:
                case WorkflowStepType.ContractsExchangedCoolingOffPeriod:
                    return PropertyStatus.UnderOfferNotMarketed;
                // Covers every step not named above, including the early instruction and valuation
                // steps.
                default:
                    return PropertyStatus.PreActive;
            }
        }

        /// <summary>
        /// Gives a size value to pair with the label from StatusText for the same step. CONTRACTS
        /// EXCHANGED, COMPLETED and WITHDRAWN get 13, the two OFFER ACCEPTED steps get 16, UNDER
        /// OFFER gets 20, OFFER WITHDRAWN and DECLINED get 24, and the rest get 30, which is also
        /// the default.
        /// </summary>
        public virtual int StatusTextSize(WorkflowStepType LastActionCompleted)
        {
            switch (LastActionCompleted)
            {
                case WorkflowStepType.AcceptableOfferNotMarketed:
                    return 16;
                case WorkflowStepType.UnderOffer:
                    return 20;
                case WorkflowStepType.ApplicationReceived:
                    return 30;
                case WorkflowStepType.AcceptableOffer:
                    return 16;
                case WorkflowStepType.Completion:
                    return 13;
                case WorkflowStepType.WithdrawOffer:
                    return 24;
                case WorkflowStepType.Withdraw:
                    return 13;
                case WorkflowStepType.ContractsExchanged:
                    return 13;
                case WorkflowStepType.LetSubjectToContract:
                    return 30;
                case WorkflowStepType.DeclineOffer:
                    return 24;
                case WorkflowStepType.SoldSubjectToContract:
                    return 30;
                default:
                    return 30;
            }
        }

        /// <summary>
        /// Returns a qualifier phrase for the step, or an empty string rather than null when there
        /// is none, so callers can use the result directly. For the two offer-accepted steps the
        /// phrase depends on IsToLet. For example, AcceptableOffer with IsToLet true gives
        /// "awaiting referencing", and with false gives "awaiting lawyer info".
        /// </summary>
        public virtual string CaveatText(WorkflowStepType LastActionCompleted, bool IsToLet)
        {
            switch (LastActionCompleted)
            {
                case WorkflowStepType.AcceptableOfferNotMarketed:
                    return IsToLet ? "awaiting referencing" : "awaiting lawyer info";
                case WorkflowStepType.UnderOffer:
                    return "";
                case WorkflowStepType.ApplicationReceived:
                    return "subject to tenancy";
                case WorkflowStepType.AcceptableOffer:
                    return IsToLet ? "awaiting referencing" : "awaiting lawyer info";
                case WorkflowStepType.Completion:
                    return "";
                case WorkflowStepType.WithdrawOffer:
                    return "";
                case WorkflowStepType.Withdraw:
                    return "from the market";
                case WorkflowStepType.ContractsExchanged:
                    return "";
                case WorkflowStepType.LetSubjectToContract:
                    return "subject to referencing";
                case WorkflowStepType.SoldSubjectToContract:
                    return "subject to contract";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the upper-case headline for the step. LetSubjectToContract and
        /// ApplicationReceived both read LET. Instruct and every step without a case give an empty
        /// string.
        /// </summary>
        public virtual string StatusText(WorkflowStepType LastActionCompleted)
        {
            switch (LastActionCompleted)
            {
                case WorkflowStepType.AcceptableOfferNotMarketed:
                    return "OFFER ACCEPTED";
                case WorkflowStepType.Instruct:
                    return "";
                case WorkflowStepType.ApplicationReceived:
                    return "LET";
                case WorkflowStepType.AcceptableOffer:
                    return "OFFER ACCEPTED";
                case WorkflowStepType.UnderOffer:
                    return "UNDER OFFER";
                case WorkflowStepType.Completion:
                    return "COMPLETED";
                case WorkflowStepType.WithdrawOffer:
                    return "OFFER WITHDRAWN";
                case WorkflowStepType.Withdraw:
                    return "WITHDRAWN";
                case WorkflowStepType.ContractsExchanged:
                    return "CONTRACTS EXCHANGED";
                case WorkflowStepType.LetSubjectToContract:
                    return "LET";
                case WorkflowStepType.DeclineOffer:
                    return "DECLINED";
                case WorkflowStepType.SoldSubjectToContract:
                    return "SOLD";
                default:
                    return "";
            }
        }

        /// <summary>
        /// True for exactly the same eleven steps for which StatusText returns a non-empty label,
        /// so a badge always has text. A step added to one of the two methods needs the same change
        /// in the other, or the app shows either an empty badge or a label with no badge.
        /// </summary>
        public virtual bool HasBadge(WorkflowStepType LastActionCompleted)
        {
            switch (LastActionCompleted)
            {
                case WorkflowStepType.AcceptableOfferNotMarketed:
                    return true;
                case WorkflowStepType.UnderOffer:
                    return true;
                case WorkflowStepType.ApplicationReceived:
                    return true;
                case WorkflowStepType.AcceptableOffer:
                    return true;
                case WorkflowStepType.Completion:
                    return true;
                case WorkflowStepType.WithdrawOffer:
                    return true;
                case WorkflowStepType.Withdraw:
                    return true;
                case WorkflowStepType.ContractsExchanged:
                    return true;
                case WorkflowStepType.LetSubjectToContract:
                    return true;
                case WorkflowStepType.DeclineOffer:
                    return true;
                case WorkflowStepType.SoldSubjectToContract:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each brand colour is looked up by resource key, cast to Color and scaled to 80% of its
        /// own alpha. For example, an opaque colour ends up at alpha 0.8. A missing key makes the
        /// ResourceDictionary indexer throw, and a resource that is not a Color fails the cast.
        /// ContractsExchangedCoolingOffPeriod is coloured green here even though HasBadge returns
        /// false for it.
        /// </summary>
        public virtual Color StatusColour(WorkflowStepType LastActionCompleted)
        {
            switch (LastActionCompleted)
            {
                case WorkflowStepType.AcceptableOfferNotMarketed:
                case WorkflowStepType.ApplicationReceived:
                case WorkflowStepType.AcceptableOffer:
                case WorkflowStepType.Completion:
                case WorkflowStepType.ContractsExchangedCoolingOffPeriod:
                    return ((Color) Application.Current.Resources["BrandGreen"]).MultiplyAlpha(0.8);
                case WorkflowStepType.UnderOffer:
                    return ((Color) Application.Current.Resources["BrandCyan"]).MultiplyAlpha(0.8);
                case WorkflowStepType.Instruct:
                    return ((Color) Application.Current.Resources["BrandTeal"]).MultiplyAlpha(0.8);
                case WorkflowStepType.WithdrawOffer:
                case WorkflowStepType.Withdraw:
                    return ((Color) Application.Current.Resources["BrandOrange"]).MultiplyAlpha(0.8);
                case WorkflowStepType.LetSubjectToContract:
                case WorkflowStepType.ContractsExchanged:
                case WorkflowStepType.SoldSubjectToContract:
                    return ((Color) Application.Current.Resources["BrandRed"]).MultiplyAlpha(0.8);
                case WorkflowStepType.DeclineOffer:
                    return ((Color) Application.Current.Resources["BrandBorderColor"]).MultiplyAlpha(0.8);
                default:
                    // Unlisted steps fall back to black at the same 0.8 alpha, so they match the
                    // translucency of the brand colours.
                    return Color.Black.MultiplyAlpha(0.8);
            }
        }

        /// <summary>
        /// These are the same three steps that Status maps to Active.
        /// </summary>
        public bool IsLive(WorkflowStepType LastActionCompleted)
        {
            return LastActionCompleted == WorkflowStepType.Publish ||
                   LastActionCompleted == WorkflowStepType.UnderOffer ||
                   LastActionCompleted == WorkflowStepType.AcceptableOffer;
        }

        public bool IsCompleted(WorkflowStepType LastActionCompleted)
        {
            return LastActionCompleted == WorkflowStepType.Completion;
        }

        /// <summary>
        /// Needs both a recorded exchange date and ContractsExchanged as the latest step. A date
        /// with a later step such as Completion gives false.
        /// </summary>
        public bool IsExchanged(WorkflowStepType LastActionCompleted, DateTime? contractsExchangedDate)
        {
            return contractsExchangedDate.HasValue && LastActionCompleted == WorkflowStepType.ContractsExchanged;
        }

        /// <summary>
        /// A publish date alone is not enough: the three steps that Status maps to Removed override
        /// it. For example, UnderOffer with a date gives true, Withdraw with a date gives false,
        /// and any step without a date gives false.
        /// </summary>
        public bool IsPublished(WorkflowStepType LastActionCompleted, DateTime? PublishDate)
        {
            return PublishDate.HasValue &&
                   LastActionCompleted != WorkflowStepType.Withdraw &&
                   LastActionCompleted != WorkflowStepType.Suspend &&
                   LastActionCompleted != WorkflowStepType.SuspendByUser;
        }

        /// <summary>
        /// Counts letting outcomes as well as sales, plus the four Force variants. Status has no
        /// case for those Force variants and puts them in PreActive.
        /// </summary>
        public bool IsSoldOrCompleted(WorkflowStepType lastActionCompleted)
        {
            switch (lastActionCompleted)
            {
                case WorkflowStepType.SoldSubjectToContract:
                case WorkflowStepType.LetSubjectToContract:
                case WorkflowStepType.ApplicationReceived:
                case WorkflowStepType.ContractsExchanged:
                case WorkflowStepType.Completion:
                case WorkflowStepType.ContractsExchangedCoolingOffPeriod:
                case WorkflowStepType.ForceSold:
                case WorkflowStepType.ForceSoldSubjectToContract:
                case WorkflowStepType.ForceContractsExchanged:
                case WorkflowStepType.ForceCompletion:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Looks only at the latest step, so a property that moved on past valuation returns false.
        /// </summary>
        public bool HadOrHavingValuation(WorkflowStepType LastActionCompleted)
        {
            return LastActionCompleted == WorkflowStepType.BookValuation ||
                   LastActionCompleted == WorkflowStepType.Valuation;
        }

        /// <summary>
        /// The name must match an enum member exactly, because this overload is case-sensitive. For
        /// example, "Publish" parses and "publish" gives null. A null string also gives null. A
        /// numeric string parses even when no member has that value.
        /// </summary>
        public WorkflowStepType? GetStepType(string lastActionCompleted)
        {
            if (Enum.TryParse(lastActionCompleted, out WorkflowStepType stepType))
                return stepType;

            return null;
        }
    }
}
