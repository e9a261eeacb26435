using System;
using Dranono.Mobile.Services.Property.Enums;
using Dranono.Mobile.Services.Services;
using Xunit;

namespace Dranono.Mobile.Tests.Services
{
    /// <summary>
    /// WorkFlowStepTypeRulesService: where a property stands, from the last workflow step done.
    /// </summary>
    public class WorkflowRulesTests
    {
        private readonly WorkFlowStepTypeRulesService _rules = new WorkFlowStepTypeRulesService();

        [Theory]
        [InlineData(WorkflowStepType.Publish, false, PropertyStatus.Active)]
        [InlineData(WorkflowStepType.AcceptableOffer, true, PropertyStatus.Active)]
        [InlineData(WorkflowStepType.SuspendByUser, false, PropertyStatus.Removed)]
        [InlineData(WorkflowStepType.ApplicationReceived, true, PropertyStatus.LetAgreed)]
        [InlineData(WorkflowStepType.SoldSubjectToContract, false, PropertyStatus.SaleAgreed)]
        [InlineData(WorkflowStepType.ContractsExchanged, false, PropertyStatus.SaleAgreed)]
        [InlineData(WorkflowStepType.ContractsExchanged, true, PropertyStatus.LetAgreed)]
        [InlineData(WorkflowStepType.Completion, true, PropertyStatus.LetAgreed)]
        [InlineData(WorkflowStepType.AcceptableOfferNotMarketed, false, PropertyStatus.UnderOfferNotMarketed)]
        [InlineData(WorkflowStepType.ForceSold, false, PropertyStatus.PreActive)]
        [InlineData(WorkflowStepType.None, false, PropertyStatus.PreActive)]
        public void Status_FollowsTheLastStep_LateStepsByLetOrSale(WorkflowStepType step, bool toLet, PropertyStatus expected)
        {
            Assert.Equal(expected, _rules.Status(step, toLet, null));
        }

        [Theory]
        [InlineData(WorkflowStepType.AcceptableOffer, false, "OFFER ACCEPTED", "awaiting lawyer info", 16)]
        [InlineData(WorkflowStepType.AcceptableOffer, true, "OFFER ACCEPTED", "awaiting referencing", 16)]
        [InlineData(WorkflowStepType.LetSubjectToContract, true, "LET", "subject to referencing", 30)]
        [InlineData(WorkflowStepType.Withdraw, false, "WITHDRAWN", "from the market", 13)]
        [InlineData(WorkflowStepType.ContractsExchanged, false, "CONTRACTS EXCHANGED", "", 13)]
        public void BadgedSteps_HaveTheirLabelCaveatAndSize(WorkflowStepType step, bool toLet, string text, string caveat, int size)
        {
            Assert.True(_rules.HasBadge(step));
            Assert.Equal((text, caveat, size), (_rules.StatusText(step), _rules.CaveatText(step, toLet), _rules.StatusTextSize(step)));
        }

        [Theory]
        [InlineData(WorkflowStepType.Publish)]
        [InlineData(WorkflowStepType.Instruct)]
        public void OtherSteps_HaveNoBadgeNorLabel(WorkflowStepType step)
        {
            Assert.False(_rules.HasBadge(step));
            Assert.Equal(("", "", 30), (_rules.StatusText(step), _rules.CaveatText(step, false), _rules.StatusTextSize(step)));
        }

        /// <summary>
        /// The home page reads the step the server names, then asks whether it is live.
        /// </summary>
        [Theory]
        [InlineData("Publish", true)]
        [InlineData("UnderOffer", true)]
        [InlineData("AcceptableOffer", true)]
        [InlineData("AcceptableOfferNotMarketed", false)]
        [InlineData("Withdraw", false)]
        public void StepNamedByTheServer_IsLiveOnlyWhilePublishedOrUnderOffer(string name, bool live)
        {
            Assert.Equal(live, _rules.IsLive(_rules.GetStepType(name).Value));
        }

        [Theory]
        [InlineData("publish")]
        [InlineData("NotAStep")]
        [InlineData(null)]
        public void UnknownStepName_GivesNoStep(string name)
        {
            Assert.Null(_rules.GetStepType(name));
        }

        [Fact]
        public void PublishedExchangedAndSold_NeedTheirDatesAndSteps()
        {
            var date = new DateTime(2026, 3, 2);

            Assert.True(_rules.IsPublished(WorkflowStepType.UnderOffer, date));
            Assert.False(_rules.IsPublished(WorkflowStepType.Suspend, date));
            Assert.False(_rules.IsPublished(WorkflowStepType.Publish, null));
            Assert.True(_rules.IsExchanged(WorkflowStepType.ContractsExchanged, date));
            Assert.False(_rules.IsExchanged(WorkflowStepType.ContractsExchanged, null));
            Assert.False(_rules.IsExchanged(WorkflowStepType.Completion, date));
            Assert.True(_rules.IsSoldOrCompleted(WorkflowStepType.ForceCompletion));
            Assert.False(_rules.IsSoldOrCompleted(WorkflowStepType.AcceptableOffer));
            Assert.True(_rules.HadOrHavingValuation(WorkflowStepType.BookValuation));
            Assert.False(_rules.HadOrHavingValuation(WorkflowStepType.Instruct));
        }
    }
}
