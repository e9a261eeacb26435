using System;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Property.Models.Domain;
using Dranono.Mobile.Services.Property.Models.Response;
using Dranono.Mobile.Services.Property.Services.Interfaces;

namespace Dranono.Mobile.Core.Common.Extensions
{
    /// <summary>
    /// Turns a property's workflow position into a status pill's colour and text. Each builder
    /// first asks the rules service for a PropertyStatus. The single and secondary builders then
    /// let the last completed workflow step override that result.
    /// </summary>
    public static class PropertyStatusExtensions
    {
        private const string ForSaleText = "For Sale";
        private const string ToLetText = "To Let";
        private const string UnderOfferText = "Under offer";
        private const string UnderApplicationText = "Under application";
        private const string SoldText = "Sold";
        private const string LetText = "Let";
        private const string SubjectToContractText = "Subject to contract";

        public static StatusPillViewModel GetPrimaryPropertyStatusPill(this DashboardPropertyResponseModel propertyModel, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService)
             => GetPrimaryPropertyStatusPill(propertyModel.LastActionCompleted, propertyModel.ToLet, propertyModel.PublishDate, workFlowStepTypeRulesService);
        public static StatusPillViewModel GetPrimaryPropertyStatusPill(this SimplePropertyModel propertyModel, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService)
            => GetPrimaryPropertyStatusPill(propertyModel.LastActionCompleted, propertyModel.IsToLet, propertyModel.PublishDate, workFlowStepTypeRulesService);
        public static StatusPillViewModel GetSinglePropertyStatusPill(this SimplePropertyModel propertyModel, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService)
            => GetSinglePropertyStatusPill(propertyModel.LastActionCompleted, propertyModel.IsToLet, propertyModel.PublishDate, workFlowStepTypeRulesService);


        private static StatusPillViewModel GetPrimaryPropertyStatusPill(WorkflowStepType lastActionCompleted, bool? toLet, DateTime? publishDate, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService)
        {
            // GetValueOrDefault turns a null toLet into false, so an unknown let/sale flag is
            // treated as a sale.
            var propertyStatus = workFlowStepTypeRulesService.Status(lastActionCompleted, toLet.GetValueOrDefault(), publishDate);
            var statusPill = new StatusPillViewModel();


            // Only Draft, Invisible, Sold and Let set anything here. Any other status returns a
            // pill with default colour and no text.
            switch (propertyStatus)
            {
                case PropertyStatus.Draft:
                    statusPill.Color = StatusPillViewModelColor.Green;
                    statusPill.Text = toLet.HasValue && toLet.Value == true ? ToLetText : ForSaleText;
                    break;
                case PropertyStatus.Invisible:
                    statusPill.Color = StatusPillViewModelColor.Invisible;
                    break;
                case PropertyStatus.Sold:
                    statusPill.Color = StatusPillViewModelColor.DarkPurple;
                    statusPill.Text = SoldText;
                    break;
                case PropertyStatus.Let:
                    statusPill.Color = StatusPillViewModelColor.DarkPurple;
                    statusPill.Text = LetText;
                    break;
            }

            return statusPill;
        }

        /// <summary>
        /// Works in two passes: the status first, then the last completed step. The step wins
        /// wherever both match. For example, a Sold status with last step ContractsExchanged ends
        /// as green "Contracts exchanged", not "Sale complete".
        /// </summary>
        private static StatusPillViewModel GetSinglePropertyStatusPill(WorkflowStepType lastActionCompleted, bool? toLet, DateTime? publishDate, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService)
        {
            var propertyStatus = workFlowStepTypeRulesService.Status(lastActionCompleted, toLet.GetValueOrDefault(), publishDate);
            var statusPill = new StatusPillViewModel();

            var brandNewOffer = "Tenant application made";
            var underOffer = UnderOfferText;

            switch (propertyStatus)
            {

                case PropertyStatus.Draft:
                    statusPill.Color = StatusPillViewModelColor.Green;
                    statusPill.Text = "Live";
                    break;
                case PropertyStatus.Invisible:
                    statusPill.Color = StatusPillViewModelColor.Invisible;
                    break;
                case PropertyStatus.Sold:
                    statusPill.Color = StatusPillViewModelColor.Green;
                    statusPill.Text = "Sale complete";
                    break;
                case PropertyStatus.Let:
                    statusPill.Color = StatusPillViewModelColor.Green;
                    statusPill.Text = "Let complete";
                    break;
            }

            // This must run after the status switch so that step-specific labels replace the
            // status label.
            switch(lastActionCompleted)
            {
                case WorkflowStepType.BrandNewOfferReceived:
                case WorkflowStepType.ApplicationAccepted:
                    statusPill.Color = StatusPillViewModelColor.Grey;
                    statusPill.Text = underOffer;
                    break;

                case WorkflowStepType.ContractsExchanged:
                    statusPill.Color = StatusPillViewModelColor.Green;
                    statusPill.Text = "Contracts exchanged";
                    break;

                case WorkflowStepType.SoldSubjectToContract:
                case WorkflowStepType.ToLetSubjectToContract:
                    statusPill.Color = StatusPillViewModelColor.Green;
                    // A null toLet counts as a sale, giving "SSTC".
                    statusPill.Text = toLet.HasValue && toLet.Value == true ? "Let agreed" : "SSTC";
                    break;

                case WorkflowStepType.BrandNewApplicationReceived:
                    statusPill.Color = StatusPillViewModelColor.Grey;
                    statusPill.Text = brandNewOffer;
                    break;
            }

            return statusPill;
        }


        public static StatusPillViewModel GetSecondaryPropertyStatusPill(this DashboardPropertyResponseModel propertyModel, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService)
            => GetSecondaryPropertyStatusPill(propertyModel.LastActionCompleted, propertyModel.ToLet, propertyModel.PublishDate, workFlowStepTypeRulesService);
        public static StatusPillViewModel GetSecondaryPropertyStatusPill(this SimplePropertyModel propertyModel, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService, bool isSavedProperty = false)
            => GetSecondaryPropertyStatusPill(propertyModel.LastActionCompleted, propertyModel.IsToLet, propertyModel.PublishDate, workFlowStepTypeRulesService, isSavedProperty);

        /// <summary>
        /// The Committed label is only a default; either step mapping below may overwrite it. Any
        /// other status leaves the pill empty unless a step matches.
        /// </summary>
        private static StatusPillViewModel GetSecondaryPropertyStatusPill(WorkflowStepType lastActionCompleted, bool? toLet, DateTime? publishDate, IWorkFlowStepTypeRulesService workFlowStepTypeRulesService, bool isSavedProperty = false)
        {
            var propertyStatus = workFlowStepTypeRulesService.Status(lastActionCompleted, toLet.GetValueOrDefault(), publishDate);
            var workflowStep = lastActionCompleted;
            var statusPill = new StatusPillViewModel();

            if (propertyStatus == PropertyStatus.Committed)
            {
                statusPill.Color = StatusPillViewModelColor.Grey;
                statusPill.Text = toLet.HasValue && toLet.Value == true ? UnderApplicationText : UnderOfferText;
            }
                
            // The saved and non-saved mappings differ only in how BrandNewOfferReceived is
            // handled.
            if (isSavedProperty)
            {
                statusPill = SetSavedPropertyStatusFromWorkflowStep(statusPill, workflowStep, toLet);
            }
            else
            {
                statusPill = SetPropertyStatusFromWorkflowStep(statusPill, workflowStep, toLet);
            }
                

            return statusPill;
        }

        /// <summary>
        /// Steps that are not listed leave the incoming pill untouched, so the caller's Committed
        /// label survives them.
        /// </summary>
        private static StatusPillViewModel SetPropertyStatusFromWorkflowStep(StatusPillViewModel statusPill, WorkflowStepType workflowStep, bool? toLet)
        {
            switch (workflowStep)
            {
                case WorkflowStepType.BrandNewOfferReceived:
                case WorkflowStepType.OfferAccepted:
                case WorkflowStepType.ApplicationAccepted:
                    statusPill.Color = StatusPillViewModelColor.Grey;
                    statusPill.Text = toLet.HasValue && toLet.Value == true ? UnderApplicationText : UnderOfferText;
                    break;

                case WorkflowStepType.SoldSubjectToContract:
                case WorkflowStepType.ToLetSubjectToContract:
                    statusPill.Color = StatusPillViewModelColor.Grey;
                    statusPill.Text = SubjectToContractText;
                    break;
            }

            return statusPill;
        }

        /// <summary>
        /// Unlike the non-saved mapping, BrandNewOfferReceived hides the pill and clears its text,
        /// even over a Committed label.
        /// </summary>
        private static StatusPillViewModel SetSavedPropertyStatusFromWorkflowStep(StatusPillViewModel statusPill, WorkflowStepType workflowStep, bool? toLet)
        {
            switch (workflowStep)
            {
                case WorkflowStepType.OfferAccepted:
                case WorkflowStepType.ApplicationAccepted:
                    statusPill.Color = StatusPillViewModelColor.Grey;
                    statusPill.Text = toLet.HasValue && toLet.Value == true ? UnderApplicationText : UnderOfferText;
                    break;

                case WorkflowStepType.SoldSubjectToContract:
                case WorkflowStepType.ToLetSubjectToContract:
                    statusPill.Color = StatusPillViewModelColor.Grey;
                    statusPill.Text = SubjectToContractText;
                    break;

                case WorkflowStepType.BrandNewOfferReceived:
                    statusPill.Color = StatusPillViewModelColor.Invisible;
                    statusPill.Text = string.Empty;
                    break;
            }

            return statusPill;
        }


    }
}
