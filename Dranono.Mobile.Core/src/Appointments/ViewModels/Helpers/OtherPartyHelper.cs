using System.Linq;
using Dranono.Mobile.Services.Appointments.Services.Queries.AppointmentsDetailResponse;
using Dranono.Mobile.Shared.Common.Extensions;

namespace Dranono.Mobile.Core.Appointments.ViewModels.Helpers
{
    /// <summary>
    /// Case 1 - Buyer Viewer and Is Owner ( Other party is Host:LPP )
    /// Case 2 – Buyer and Not Owner( Other Party is Owner: Owner)
    /// Case 3 – AVE and Is Owner ( Other party is Host, LPP ) --DEPRECATED
    /// Case 4 – AVE and Not Owner( Other party is Owner, Owner ) 
    /// Case 5 – AVE Is Host, Not Owner ( Other party is Owner, Owner ) --DEPRECATED
    /// Case 6 - Valuation (Other party is Expert LPP)
    /// Case 7 – OpenDay and Is Expert (Other Party Is Viewer, prospective buyer)
    /// Case 8 – OpenDay and Is Viewer (Other Party Is Expert, LPP)
    /// Case 9 - Buyer and Host but not viewer
    /// </summary>
    public static class OtherPartyHelper
    {
        /// <summary>
        /// The display labels below describe the other party as the customer sees them.
        /// </summary>
        public static readonly string LppDescription = "Local Property Partner";
        public static readonly string BuyerDescription = "Prospective buyer";
        public static readonly string OwnerDescription = "Owner";
        public static readonly string AveDescription = "Accompanied Viewing Expert";
        /// <summary>
        /// This is static shared state, overwritten by every call to CalculateOtherParty. The
        /// private helpers read it instead of taking it as a parameter.
        /// </summary>
        private static bool IsEnableOPsModelChange = false;

        public class Result
        {
            public int OtherPartyId { get; set; }
            public string OtherPartyName { get; set; }
            public string OtherPartyDescription { get; set; }
            public string OtherPartyInitials { get; set; }
            public bool ShowCallOtherParty { get; set; }
            public string OtherPartyPhoneNumber { get; set; }
        }

        /// <summary>
        /// Calculates the other party's details. This should use the same logic as the API
        /// calculation (AppointmentUserModel) to decide whether to display the LPP or seller as
        /// the other party (shouldShowHost logic in the API).
        /// </summary>
        /// <param name="appointmentType">Is Valuation or viewing or openday</param>
        /// <param name="loggedInUserId">Logged in User</param>
        /// <param name="appointment">Appointment details</param>
        /// <param name="isEnableOPsModelChange">flag to monitor if ops model change is enable or not</param>
        /// <returns>Other Party Properties</returns>
        public static Result CalculateOtherParty(
            AppointmentType appointmentType, int loggedInUserId, Appointment appointment, bool isEnableOPsModelChange = false)
        {
            // The flag must be stored before dispatching, because the helpers below read the
            // static field.
            IsEnableOPsModelChange = isEnableOPsModelChange;

            // Viewing dereferences Property.Owner, Host and Viewer, so all of them must be
            // non-null. Any other type falls through to the valuation branch unless it is OpenDay.
            if (appointmentType == AppointmentType.Viewing)
            {
                return CalculateOtherPartyDetailsForViewing(
                    ownerId: appointment.Property.Owner.UserId,
                    hostId: appointment.Host.UserId,
                    loggedInUserId: loggedInUserId,
                    hostName: appointment.Host.Contact.Fullname,
                    hostPhone: appointment.Host.Phones.FirstOrDefault(x => x.Primary)?.Number,
                    viewerId: appointment.Viewer.UserId,
                    viewerName: appointment.Viewer.Contact.Fullname);
            }

            if (appointmentType == AppointmentType.OpenDay)
            {
                // OpenDay uses List.Find, so Phones must be a List here. A missing primary phone
                // gives a null number.
                return CalculateOtherPartyDetailsForOpenDay(
                      expertId: appointment.Property.Expert.UserId,
                      expertName: appointment.Property.Expert.Contact.Fullname,
                      expertPhone: appointment.Property.Expert.Phones?.Find(x => x.Primary)?.Number
                      );
            }

            return CalculateOtherPartyDetailsForValuation(
                expertId: appointment.Property.Expert.UserId,
                expertName: appointment.Property.Expert.Contact.Fullname,
                expertPhone: appointment.Property.Expert.Phones?.FirstOrDefault(x => x.Primary)?.Number);
        }

        /// <summary>
        /// The logged-in user is compared only against the viewer. Anyone else is treated as the
        /// host or owner side.
        /// </summary>
        private static Result CalculateOtherPartyDetailsForViewing(
            int ownerId, int hostId, int loggedInUserId,
            string hostName, string hostPhone,
            int viewerId, string viewerName)
        {
            var otherParty = new Result();
            var isHostDifferentFromOwner = ownerId != hostId;


            otherParty.ShowCallOtherParty = false; // set it to false as default value

            // The logged-in user is the viewer, so the other party is always the host. Contact
            // details are shown only when the host is not the owner.
            if (viewerId == loggedInUserId)
            {
                otherParty.OtherPartyName = hostName;
                otherParty.OtherPartyId = hostId;

                // buyer and is owner
                if (isHostDifferentFromOwner)
                {
                    otherParty.OtherPartyDescription = IsEnableOPsModelChange ? AveDescription : LppDescription;
                    otherParty.ShowCallOtherParty = true;
                    otherParty.OtherPartyPhoneNumber = hostPhone;
                }
                // buyer and not owner
                else
                {
                    otherParty.OtherPartyDescription = OwnerDescription;
                }
            }
            // AVE and is not owner
            else if (!isHostDifferentFromOwner)
            {
                otherParty.OtherPartyId = viewerId;
                otherParty.OtherPartyName = viewerName;
                otherParty.OtherPartyDescription = BuyerDescription;
            }
            else
            {
                otherParty.OtherPartyId = hostId;
                otherParty.OtherPartyName = hostName;
                otherParty.ShowCallOtherParty = true;
                otherParty.OtherPartyDescription = IsEnableOPsModelChange ? AveDescription : LppDescription;
                otherParty.OtherPartyPhoneNumber = hostPhone;
            }

            // OtherPartyName must be non-null by this point, because every branch sets it from the
            // host or viewer name.
            otherParty.OtherPartyInitials = otherParty.OtherPartyName.GetInitials();

            return otherParty;
        }

        /// <summary>
        /// For valuations the other party is always the property expert, described as the LPP
        /// whatever the flag says.
        /// </summary>
        private static Result CalculateOtherPartyDetailsForValuation(int expertId, string expertName, string expertPhone)
        {
            return new Result
            {
                OtherPartyId = expertId,
                OtherPartyName = expertName,
                OtherPartyDescription = LppDescription,
                OtherPartyInitials = expertName.GetInitials(),
                ShowCallOtherParty = true,
                OtherPartyPhoneNumber = expertPhone
            };
        }

        private static Result CalculateOtherPartyDetailsForOpenDay(int expertId, string expertName, string expertPhone)
        {
            return new Result
            {
                OtherPartyId = expertId,
                OtherPartyName = expertName,
                OtherPartyDescription = IsEnableOPsModelChange ? AveDescription : LppDescription,
                OtherPartyInitials = expertName.GetInitials(),
                ShowCallOtherParty = true,
                OtherPartyPhoneNumber = expertPhone
            };
        }
    }
}
