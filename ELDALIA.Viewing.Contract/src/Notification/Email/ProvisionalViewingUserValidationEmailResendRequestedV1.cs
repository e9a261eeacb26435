/*
 * Asks for a provisional viewing validation email to be sent again, with its token.
 */
using System;

namespace ELDALIA.Viewing.Contract.Notification.Email
{
    public class ProvisionalViewingUserValidationEmailResendRequestedV1
    {
        public Guid PublicUserId { get; set; }
        public string EmailConfirmationToken { get; set; }
    }
}
