/*
 * Contact and display details for a property expert; FullName joins Forename and Surname with one
 * space, leaving a stray space when either is null.
 */
namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    public class PropertyExpert
    {
        public string Email { get; set; }

        public string Forename { get; set; }

        public string PhoneNumber { get; set; }

        public string PictureUrl { get; set; }

        public string Region { get; set; }

        public string Surname { get; set; }

        public string FullName => $"{Forename} {Surname}";
    }
}
