/*
 * Lists the states an appointment can pass through, numbered 0 to 9 in declaration order, plus one
 * alias.
 */
namespace Dranono.Mobile.Core
{
    public enum AppointmentStatus
    {
        // 0
        Requested,
        //1
        PendingConfirmation,
        //2
        Confirmed,
        //3
        RescheduleRequested,
        //4
        ReschedulePendingConfirmation,
        //5
        Cancelled,
        //6
        ConfirmAttendance,
        //7
        PendingAttendanceConfirmation,
        //8
        Attended,
        //9
        Unattended,
        /// <summary>
        /// Shares the value 1 with PendingConfirmation, so once stored the two cannot be told
        /// apart.
        /// </summary>
        Pending = PendingConfirmation
    }
}
