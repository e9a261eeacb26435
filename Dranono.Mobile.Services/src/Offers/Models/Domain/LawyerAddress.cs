/*
 * Adds no members to Address; it only gives lawyer addresses their own type.
 */
using Dranono.Mobile.Services.Common.Models.Domain;

namespace Dranono.Mobile.Services.Offers.Models.Domain
{
    public class LawyerAddress : Address
    {
    }
}
