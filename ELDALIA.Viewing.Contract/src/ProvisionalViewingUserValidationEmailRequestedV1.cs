/*
 * Asks for a validation email for a provisional viewing, giving the user, viewing, listing and
 * confirmation token.
 */
using System;

namespace ELDALIA.Viewing.Contract
{
    public class ProvisionalViewingUserValidationEmailRequestedV1
    {
        public Guid PublicUserId { get; set; }
        public Guid ViewingId { get; set; }
        public string ListingId { get; set; }

        public string EmailConfirmationToken { get; set; }
    }
}
