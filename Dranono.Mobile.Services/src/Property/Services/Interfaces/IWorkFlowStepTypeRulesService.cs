/*
 * Contract for turning a property's last completed workflow step into display state: status,
 * status text, text size, caveat, badge and colour, plus yes/no checks such as live, published,
 * exchanged or completed. It makes no HTTP calls, and the colour uses the Xamarin.Forms Color
 * type. Status and the published and exchanged checks also take dates, and Status and CaveatText
 * take the to-let flag. Two properties at the same step can therefore get different answers.
 */
using System;
using Dranono.Mobile.Services.Property.Enums;
using Xamarin.Forms;

namespace Dranono.Mobile.Services.Property.Services.Interfaces
{
    public interface IWorkFlowStepTypeRulesService
    {
        PropertyStatus Status(WorkflowStepType LastActionCompleted, bool IsToLet, DateTime? PublishDate);

        int StatusTextSize(WorkflowStepType LastActionCompleted);

        string CaveatText(WorkflowStepType LastActionCompleted, bool IsToLet);

        string StatusText(WorkflowStepType LastActionCompleted);

        bool HasBadge(WorkflowStepType LastActionCompleted);

        Color StatusColour(WorkflowStepType LastActionCompleted);

        bool IsLive(WorkflowStepType LastActionCompleted);

        bool IsExchanged(WorkflowStepType LastActionCompleted, DateTime? contractsExchangedDate);

        bool IsCompleted(WorkflowStepType LastActionCompleted);

        bool IsPublished(WorkflowStepType LastActionCompleted, DateTime? PublishDate);

        bool IsSoldOrCompleted(WorkflowStepType LastActionCompleted);

        bool HadOrHavingValuation(WorkflowStepType LastActionCompleted);
        /// <summary>
        /// Parses a step from text; the result is nullable, so callers must handle a string with no
        /// matching step type.
        /// </summary>
        WorkflowStepType? GetStepType(string lastActionCompleted);
    }
}
