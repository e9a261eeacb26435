/*
 * Wraps one page of notifications along with the page count and this page's index, as the server
 * reports them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace Dranono.Mobile.Services.Notifications.Models.Domain.Response
{
    public class NotificationsCoreResponseModel
    {
        [JsonProperty("notifications")]
        public List<NotificationCoreModel> Notifications { get; set; }

        [JsonProperty("pageCount")]
        public int PageCount { get; set; }

        [JsonProperty("pageIndex")]
        public int PageIndex { get; set; }
    }
}
