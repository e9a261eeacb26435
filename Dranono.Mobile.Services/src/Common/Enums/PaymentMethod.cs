namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Numbered from 1: Card 1, Pay4Later 2, RateSetter 3, CommBankCard 4, RealexCard 5,
    /// DranonoDeferredPayment 6, Duologi 7. Reordering would change these stored numbers.
    /// </summary>
    public enum PaymentMethod
    {
        /// <summary>
        /// upfront payment by card
        /// </summary>
        Card = 1,
        /// <summary>
        /// upfront payment amount paid lead is paired with expert
        /// </summary>
        Pay4Later,
        
        RateSetter,

        /// <summary>
        /// upfront payment by Commonwealth bank card
        /// </summary>
        CommBankCard,
        /// <summary>
        /// upfront payment by Realex card
        /// </summary>
        RealexCard,

        /// <summary>
        /// upfront payment of deferred amount paid lead is closed successfully
        /// </summary>
        DranonoDeferredPayment,
        /// <summary>
        /// card payments for new Global pro fees
        /// </summary>
        Duologi
    }
}
