namespace Dranono.Mobile.Services.Viewings.Enums
{
    public enum ViewingStatus
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a valid status.
        /// </summary>
        AwaitingConfirmationFromOwner = 1,
        AwaitingConfirmationFromViewer = 2,
        Confirmed = 3,
        AwaitingConfirmationOfAttendance = 4,
        Attended = 5,
        NotAttended = 6,

        /// <summary>
        /// The appointment names that GetLegacyViewingStatus folds into the statuses above.
        /// </summary>
        Requested = AwaitingConfirmationFromOwner,
        PendingConfirmation = AwaitingConfirmationFromViewer,
        ConfirmAttendance = AwaitingConfirmationOfAttendance,
        Unattended = NotAttended
    }
}
