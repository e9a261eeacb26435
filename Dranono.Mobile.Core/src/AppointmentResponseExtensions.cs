/*
 * Answers yes/no questions about an appointment for the signed-in user by comparing the property
 * owner's user id and by matching the property's last completed action, upper-cased, against fixed
 * lists. The offer and rearrange checks first classify the appointment with AppointmentTypeHelper
 * and then parse its status text through AppointmentStatusHelper, so an unrecognised status string
 * makes them throw.
 */
using System.Collections.Generic;
using System.Linq;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;

namespace Dranono.Mobile.Core
{
    public static class AppointmentResponseExtensions
    {
        public static bool CheckIsOwnProperty(this Appointment appointment, int loggedInUserId){
            return appointment.Property.Owner.UserId == loggedInUserId;
        }

        /// <summary>
        /// Each failed rule returns false at once, and the type test runs before the status is
        /// parsed, so a valuation never reaches status parsing here.
        /// </summary>
        public static bool CheckCanMakeOffer(this Appointment appointment, int loggedInUserId) 
        {
            if (CheckIsOwnProperty(appointment, loggedInUserId))
            {
                return false;
            }
            var type = AppointmentTypeHelper.GetType(appointment.Typename);
            if (type == AppointmentType.Valuation)
            {
                return false;
            }
            var status = AppointmentStatusHelper.GetStatus(type, appointment.Status);
            if (status!= AppointmentStatus.Attended)
            {
                return false;
            }
            var allowedLastActions = new List<string>{"PUBLISH", "UNDEROFFER", "ACCEPTABLEOFFER", "ACCEPTABLEOFFERNOTMARKETED"};
            return allowedLastActions.Contains(appointment.Property.LastActionCompleted.ToUpperInvariant());
        }

        /// <summary>
        /// Valuations qualify only when cancelled on the user's own property. Other types qualify
        /// only on someone else's property with status attended, unattended or cancelled. The
        /// status is parsed before branching, for every type.
        /// </summary>
        public static bool CheckCanArrangeNewAppointment(this Appointment appointment, int loggedInUserId)
        {
            var isOwnProperty = CheckIsOwnProperty(appointment, loggedInUserId);
            var type = AppointmentTypeHelper.GetType(appointment.Typename);
            var status = AppointmentStatusHelper.GetStatus(type, appointment.Status);

            if (type == AppointmentType.Valuation)
            {
                return status == AppointmentStatus.Cancelled && isOwnProperty;
            }

            return !isOwnProperty && (status == AppointmentStatus.Attended || status == AppointmentStatus.Unattended || status == AppointmentStatus.Cancelled);
        }

        /// <summary>
        /// Matching uses the upper-cased action, so "Withdraw" and "WITHDRAW" both count.
        /// </summary>
        public static bool CheckPropertyIsWithdrawn(this Appointment appointment)
        {
            var withdrawnLastActions = new List<string>{"WITHDRAW", "SUSPEND", "SUSPENDBYUSER"};
            return withdrawnLastActions.Contains(appointment.Property.LastActionCompleted.ToUpperInvariant());
        }

        public static bool CheckPropertyIsSold(this Appointment appointment)
        {
            var soldLastActions = new List<string>{"SOLDSUBJECTTOCONTRACT", "LETSUBJECTTOCONTRACT", "ACCEPTABLEOFFERNOTMARKETED", "APPLICATIONRECEIVED", "CONTRACTSEXCHANGED"};
            return soldLastActions.Contains(appointment.Property.LastActionCompleted.ToUpperInvariant());
        }
    }
}
