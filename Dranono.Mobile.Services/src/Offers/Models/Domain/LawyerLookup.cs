/*
 * Holds only a lawyer's name, email and telephone number.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class LawyerLookup
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Telephone { get; set; }
    }
}
