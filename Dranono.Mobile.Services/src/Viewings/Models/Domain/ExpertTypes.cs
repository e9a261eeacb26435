/*
 * Bit flags that combine, so Selling | Buying is 5; 0 has no name.
 */
using System;
namespace Dranono.Mobile.Services.Viewings.Models.Domain
{
    [Flags]
    public enum ExpertTypes
    {
        Selling = 1,
        Letting = 2,
        Buying = 4,
    }
}
