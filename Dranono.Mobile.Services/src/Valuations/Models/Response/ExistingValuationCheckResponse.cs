/*
 * Answers whether a valuation can be booked, with optional details of an existing one. The time
 * zone is plain text, and the date and ids are nullable.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Response
{
    using System;

    public class ExistingValuationCheckResponse
    {
        public string ExpertName { get; set; }

        public DateTime? EventDate { get; set; }

        public string EventTimeZone { get; set; }

        public int? AppointmentId { get; set; }

        public int? PropertyId { get; set; }

        public bool CanBookValuation { get; set; }
    }
}
