/*
 * Expert id and name. BaseNegotiationModel treats Id -1 as none.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain.OfferNegotiation
{
    public class ExpertModel
    {
        public int Id { get; set; }

        public string Fullname { get; set; }
    }
}
