namespace Dranono.Mobile.Services.Property.Enums
{
    /// <summary>
    /// Only Create is explicit (1), and each later member counts up from it, for example
    /// BookValuation is 2. Inserting or reordering a member shifts every value after it, so add new
    /// members only at the end.
    /// </summary>
    public enum WorkflowStepType
    {
        Create = 1,
        BookValuation,
        Valuation,
        Instruct,
        CreateAdvert,
        RejectAdvert,
        AmendAdvert,
        ApproveAdvert,
        SchedulePendingRegCert,
        Schedule,
        PublishPendingRegCert,
        Publish,
        Withdraw,
        Suspend,
        SuspendByUser,
        SuspendAccount,
        UnderOffer,
        SoldSubjectToContract,
        DiyAdvertStarted,
        LetSubjectToContract,
        DeclineOffer,
        UpdateProperty,
        AcceptableOffer,
        ApplicationReceived,
        AcceptableOfferNotMarketed,
        WithdrawOffer,
        UpdateAdvert,
        DiyAdvertCreated,
        DiyAdvertRejected,
        ApprovePhoto,
        ContractsExchanged,
        Completion,
        DiyAdvertAmended,
        DiyAdvertRejectAmendments,
        SchedulePendingContract,
        PublishPendingContract,
        UpdatePropertyDiary,
        ContractsExchangedCoolingOffPeriod,
        ForceSold,
        ForceSoldSubjectToContract,
        ForceContractsExchanged,
        ForceCompletion,
        SoldSubjectToEscrow,
        PendingEscrow,
        Closing,
        ForceAcceptableOffer,
        ForceAcceptableOfferNotMarketed,
        ForceContractsExchangedCoolingOffPeriod,
        InstantValuation,
        FakeValuation
    }
}
