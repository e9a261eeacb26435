/*
 * Turns the server's status text into the shared AppointmentStatus enum, then into a display pill
 * of colour and label, and also into the older ViewingStatus enum. Each step branches on type:
 * valuations go through a narrower table than viewings, and anything that is not a valuation, open
 * days included, takes the viewing path. Parsing upper-cases the input first, so matching ignores
 * case, and any unmatched value throws InvalidOperationException instead of falling back to a
 * default. Callers should pass the same type to GetStatus and GetStatusPill, since a status that
 * is legal in one table can throw in the other.
 */
using System;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Viewings.Enums;

namespace Dranono.Mobile.Core
{
    public static class AppointmentStatusHelper
    {
        /// <summary>
        /// Example: type Valuation with "unattended" throws, while type Viewing or OpenDay with the
        /// same text yields Unattended.
        /// </summary>
        public static AppointmentStatus GetStatus(AppointmentType appointmentType, string appointmentStatus)
        {
            if (appointmentType == AppointmentType.Valuation)
            {
                // Virtual valuations also arrive here, because AppointmentTypeHelper classifies
                // them as Valuation.
                return GetValuationStatus(appointmentStatus);
            }

            return GetViewingStatus(appointmentStatus);
        }

        /// <summary>
        /// Takes a status that has already been parsed, and the type picks the wording; for
        /// example, Confirmed shows "Valuation confirmed" or "Viewing confirmed".
        /// </summary>
        public static StatusPillViewModel GetStatusPill(AppointmentType appointmentType, AppointmentStatus appointmentStatus)
        {
            if (appointmentType == AppointmentType.Valuation)
            {
                return GetValuationStatusPill(appointmentStatus);
            }

            return GetViewingStatusPill(appointmentStatus);
        }

        /// <summary>
        /// Accepts seven values; a null string throws NullReferenceException from ToUpperInvariant
        /// before the switch is reached.
        /// </summary>
        private static AppointmentStatus GetValuationStatus(string appointmentStatus)
        {
            // Invariant upper-casing keeps matching independent of the device culture, so
            // "confirmed" still becomes "CONFIRMED" under a Turkish culture, where
            // culture-sensitive upper-casing would produce a dotted capital I.
            switch (appointmentStatus.ToUpperInvariant())
            {
                case "CONFIRMED":
                    return AppointmentStatus.Confirmed;
                case "PENDINGCONFIRMATION":
                    return AppointmentStatus.PendingConfirmation;
                case "REQUESTED":
                    return AppointmentStatus.Requested;
                case "RESCHEDULEREQUESTED":
                    return AppointmentStatus.RescheduleRequested;
                case "RESCHEDULEPENDINGCONFIRMATION":
                    return AppointmentStatus.ReschedulePendingConfirmation;
                case "CANCELLED":
                    return AppointmentStatus.Cancelled;
                case "ATTENDED":
                    return AppointmentStatus.Attended;
                // These two are named explicitly but share the throwing default, so valuations
                // reject the attendance-confirmation and unattended states.
                case "CONFIRMATTENDANCE":
                case "UNATTENDED":
                default:
                    // The message carries the text as received, not the upper-cased form.
                    throw new InvalidOperationException("Unexpected valuation status: " + appointmentStatus);
            }
        }

        /// <summary>
        /// Accepts ten viewing values matched on upper-cased text; for example, "Attended" and
        /// "ATTENDED" both map to Attended.
        /// </summary>
        private static AppointmentStatus GetViewingStatus(string appointmentStatus)
        {
            switch (appointmentStatus.ToUpperInvariant())
            {
                case "CONFIRMED":
                    return AppointmentStatus.Confirmed;
                case "PENDINGCONFIRMATION":
                    return AppointmentStatus.PendingConfirmation;
                case "REQUESTED":
                    return AppointmentStatus.Requested;
                case "RESCHEDULEREQUESTED":
                    return AppointmentStatus.RescheduleRequested;
                case "RESCHEDULEPENDINGCONFIRMATION":
                    return AppointmentStatus.ReschedulePendingConfirmation;
                case "CANCELLED":
                    return AppointmentStatus.Cancelled;
                case "CONFIRMATTENDANCE":
                    return AppointmentStatus.ConfirmAttendance;
                case "PENDINGATTENDANCECONFIRMATION":
                    return AppointmentStatus.PendingAttendanceConfirmation;
                case "ATTENDED":
                    return AppointmentStatus.Attended;
                case "UNATTENDED":
                    return AppointmentStatus.Unattended;
                default:
                    throw new InvalidOperationException("Unexpected viewing status: " + appointmentStatus);
            }
        }

        /// <summary>
        /// Maps each status the valuation parser can produce to a pill; Unattended,
        /// ConfirmAttendance and PendingAttendanceConfirmation have no pill here and throw.
        /// </summary>
        private static StatusPillViewModel GetValuationStatusPill(AppointmentStatus appointmentStatus)
        {
            switch (appointmentStatus)
            {
                // Confirmed is solid green and Attended is inverted green, as in the viewing
                // table. The two tables differ only in label wording, in the colour for Requested
                // (white here, purple for viewings) and in which states they accept.
                case AppointmentStatus.Confirmed:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Green,
                        Text = "Valuation confirmed"
                    };
                case AppointmentStatus.PendingConfirmation:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Pending confirmation"
                    };
                case AppointmentStatus.Requested:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Valuation requested"
                    };
                case AppointmentStatus.RescheduleRequested:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple,
                        Text = "Reschedule requested"
                    };
                // This pill is identical to the PendingConfirmation one, so on screen the two
                // states cannot be told apart.
                case AppointmentStatus.ReschedulePendingConfirmation:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Pending confirmation"
                    };
                case AppointmentStatus.Cancelled:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Valuation cancelled"
                    };
                case AppointmentStatus.Attended:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.GreenInverted,
                        Text = "Valuation attended"
                    };
                case AppointmentStatus.Unattended:
                default:
                    throw new InvalidOperationException($"Unexpected valuation status: {appointmentStatus}");
            }
        }

        /// <summary>
        /// Covers every value GetViewingStatus can return, so any status parsed on the viewing path
        /// always gets a pill.
        /// </summary>
        private static StatusPillViewModel GetViewingStatusPill(AppointmentStatus appointmentStatus)
        {
            switch (appointmentStatus)
            {
                case AppointmentStatus.Confirmed:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Green,
                        Text = "Viewing confirmed"
                    };
                case AppointmentStatus.PendingConfirmation:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Pending confirmation"
                    };
                case AppointmentStatus.Requested:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple,
                        Text = "Viewing requested"
                    };
                case AppointmentStatus.RescheduleRequested:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple,
                        Text = "Reschedule requested"
                    };
                case AppointmentStatus.ReschedulePendingConfirmation:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Pending confirmation"
                    };
                case AppointmentStatus.Cancelled:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.White,
                        Text = "Viewing cancelled"
                    };
                case AppointmentStatus.ConfirmAttendance:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple,
                        Text = "Confirm attendance"
                    };
                // Both attendance states show the same purple "Confirm attendance" pill.
                case AppointmentStatus.PendingAttendanceConfirmation:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.Purple,
                        Text = "Confirm attendance"
                    };
                case AppointmentStatus.Attended:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.GreenInverted,
                        Text = "Viewing attended"
                    };
                // This is the only grey pill; Attended uses inverted green.
                case AppointmentStatus.Unattended:
                    return new StatusPillViewModel
                    {
                        Color = StatusPillViewModelColor.GreyInverted,
                        Text = "Viewing unattended"
                    };
                // Reached only for AppointmentStatus values outside the ten handled above.
                default:
                    throw new InvalidOperationException($"Unexpected viewing status: {appointmentStatus}");
            }
        }

        /// <summary>
        /// Collapses the ten viewing states onto the older enum: reschedule variants merge into
        /// their plain counterparts, and both attendance states merge into ConfirmAttendance.
        /// Parsing always uses the viewing table, whatever the appointment's type.
        /// </summary>
        public static ViewingStatus GetLegacyViewingStatus(string appointmentStatus)
        {
            var status = GetViewingStatus(appointmentStatus);

            switch (status)
            {
                case AppointmentStatus.Confirmed:
                    return ViewingStatus.Confirmed;
                // Example: "RescheduleRequested" parses to RescheduleRequested and then lands on
                // ViewingStatus.Requested.
                case AppointmentStatus.Requested:
                case AppointmentStatus.RescheduleRequested:
                    return ViewingStatus.Requested;
                case AppointmentStatus.PendingConfirmation:
                case AppointmentStatus.ReschedulePendingConfirmation:
                    return ViewingStatus.PendingConfirmation;
                case AppointmentStatus.ConfirmAttendance:
                case AppointmentStatus.PendingAttendanceConfirmation:
                    return ViewingStatus.ConfirmAttendance;
                case AppointmentStatus.Attended:
                    return ViewingStatus.Attended;
                case AppointmentStatus.Unattended:
                    return ViewingStatus.Unattended;
                // Cancelled has no case, so a cancelled viewing parses successfully and then
                // throws here; an unknown string throws earlier, inside GetViewingStatus.
                default:
                    throw new InvalidOperationException($"Unexpected viewing status: {status}");
            }
        }
    }
}
