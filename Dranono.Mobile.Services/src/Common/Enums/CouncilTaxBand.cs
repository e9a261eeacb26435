namespace Dranono.Mobile.Services.Common.Enums
{
    public enum CouncilTaxBand
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I
    }
}
