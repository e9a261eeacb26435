/*
 * Carries the fields for sending a new message: an optional property, the recipient, the text and
 * the subject.
 */
namespace Dranono.Mobile.Services.Messaging.Models.Request
{
    public class AddMessageRequestModel
    {
        public int? PropertyId { get; set; }

        public int RecipientId { get; set; }

        public string Message { get; set; }

        public string Subject { get; set; }
    }
}
