/*
 * Six market states numbered 0 to 5, with Sold as default; SoldSTC equals Sold and LetAgreed
 * equals Let.
 */
namespace Dranono.Mobile.Services.Valuations.Enums
{
    public enum PropertyMarketState
    {
        Sold,
        OnMarket,
        Let,
        ToLet,
        Pending,
        Active,
        SoldSTC = Sold,
        LetAgreed = Let
    }
}
