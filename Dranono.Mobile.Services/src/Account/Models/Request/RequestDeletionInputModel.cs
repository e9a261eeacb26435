/*
 * Body for a deletion request, holding a reason number and text.
 */
using Newtonsoft.Json;
namespace Dranono.Mobile.Services.Account.Models.Request
{
    public class RequestDeletionInputModel
    {
        public int ReasonNumber { get; set; }
        public string ReasonText { get; set; }
    }
}
