/*
 * Optional start and end times of one open home viewing slot.
 */
using System;

namespace Dranono.Mobile.Services.PropertySearch.Models.Response
{

    public class OpenHomeSlot
    {
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
    }
}
