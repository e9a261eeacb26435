/*
 * Carries an expert's display profile: title and name parts, photo, email, phone and an optional
 * public identifier alongside the numeric Id.
 */
namespace Dranono.Mobile.Services.Valuations.Models.Domain
{
    using System;

    public class BookExpertProfileModel
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Forename { get; set; }

        public string Surname { get; set; }

        public string Photo { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public Guid? PublicUserId { get; set; }
    }
}
