/*
 * Declares a seller offer type with no members beyond BaseOfferModel.
 */
namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class SellerOfferModel : BaseOfferModel
    {
    }
}
