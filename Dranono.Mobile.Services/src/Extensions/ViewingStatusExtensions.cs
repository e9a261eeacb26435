/*
 * Turns a ViewingStatus plus accompaniment, ownership and role flags into a one-line English
 * summary that names the viewer.
 */
using Dranono.Mobile.Services.Viewings.Enums;

namespace Dranono.Mobile.Services.Extensions
{
    public static class ViewingStatusExtensions
    {
        public static string ViewingSummary(this ViewingStatus status, bool isAccompaniedViewing, bool isOwnProperty,
            string viewerName, string viewingAs = "")
        {
            // Used only by the Attended case, where it becomes "LPE" only when the viewing is both
            // accompanied and on the user's own property.
            var attendeeName = "You";
            if (isAccompaniedViewing && isOwnProperty)
                attendeeName = "LPE";

            switch (status)
            {
                case ViewingStatus.AwaitingConfirmationFromOwner:
                    return $"Viewing request from {viewerName}";
                case ViewingStatus.AwaitingConfirmationFromViewer:
                    return $"Awaiting confirmation from {viewerName}";
                case ViewingStatus.Confirmed:
                    // "Viewing".ToLower() yields "viewing", so this gives "Confirmed viewing with
                    // " followed by the name.
                    return $"Confirmed " + "Viewing".ToLower() + $" with {viewerName}";
                case ViewingStatus.AwaitingConfirmationOfAttendance:
                    return isOwnProperty ? $"Please confirm attendance of {viewerName}" : "Please confirm your attendance";
                case ViewingStatus.Attended:
                    return $"{attendeeName} had a " + "Viewing".ToLower() + $" with {viewerName}";
                case ViewingStatus.NotAttended:
                    // The first-person text appears only when viewingAs is exactly "B"; the
                    // default "" takes the other branch.
                    return viewingAs == "B" ? $"You did not attend the " + "Viewing".ToLower() : $"Viewing not attended by {viewerName}";
                // Any other status, including an undefined enum value, returns "Unknown viewing
                // status".
                default:
                    return "Unknown " + "Viewing".ToLower() + " status";
            }
        }
    }
}
