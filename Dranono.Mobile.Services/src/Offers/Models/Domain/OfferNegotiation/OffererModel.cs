/*
 * Holds an offerer's contact and identity details and derives display strings for the full name
 * and the date of birth.
 */
using System;
using Dranono.Mobile.Services.Common.Enums;

namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class OffererModel
    {
        public int Id { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string Forename { get; set; }

        public string Middlename { get; set; }

        public string Surname { get; set; }

        public string Phone { get; set; }

        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Returns an empty string when DateOfBirth is null, and otherwise formats it with the
        /// short date pattern from DateTimeFormat.
        /// </summary>
        public string FormattedDateOfBirth =>
            DateOfBirth?.ToString(DateTimeFormat.ShortDate.ToStringFormat()) ?? string.Empty;

        public string Title { get; set; }

        public string FormattedFullName
        {
            get
            {
                // A null, empty or whitespace Middlename is skipped. For example, Ann, a blank
                // middle name and Lee give "Ann Lee" rather than a double space.
                return string.IsNullOrWhiteSpace(Middlename)
                    ? Forename + " " + Surname
                    : Forename + " " + Middlename + " " + Surname;
            }
        }
    }
}
