/*
 * DESC is an alias equal to Descending, 1, so either name gives the same value. Ascending is 0.
 */
namespace Dranono.Mobile.Services.Common.GraphQL
{
    public enum GraphQLSortDirection
    {
        Ascending,
        Descending,
        DESC = Descending
    }
}
