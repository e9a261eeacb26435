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
        NotAttended = 6
    }
}
