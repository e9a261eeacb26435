/*
 * Converts lawyer lookup responses into domain lookups, keeping only email, name and telephone.
 */
namespace Dranono.Mobile.Services.Offers.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using Dranono.Mobile.Services.Offers.Models.Domain;
    using Dranono.Mobile.Services.Offers.Models.Response;

    public static class LawyerLookupResponseModelExtensions
    {
        public static ICollection<LawyerLookup> MapToLawyerLookupList(
            this ICollection<LawyerLookupResponseModel> list)
        {
            // Builds a new list in input order; an empty collection gives an empty list.
            return list.Select(x =>
                    new LawyerLookup
                    {
                            Email = x.Email,
                            Name = x.Name,
                            Telephone = x.Telephone
                    }).ToList();
        }
    }
}
