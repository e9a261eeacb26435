/*
 * Message, PropertyId and ListingId share names with the PBPlusEnergyNotificationData fields; the
 * recipient is identified both by an integer id and by a Guid.
 */
using System;

namespace ELDALIA.Plus.Contract
{
    public class PBPlusEnergyEventV1
    {
        public string Message
        {
            get;
            set;
        }

        public string PropertyId
        {
            get;
            set;
        }

        public string ListingId
        {
            get;
            set;
        }

        public int RecipientUserId
        {
            get;
            set;
        }
        public Guid PublicRecipientUserId
        {
            get;
            set;
        }
    }
}
