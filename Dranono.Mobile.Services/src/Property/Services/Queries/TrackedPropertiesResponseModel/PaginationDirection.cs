/*
 * Direction for cursor paging in the tracked-properties GraphQL query; Next is 0 and is the
 * default there.
 */
namespace Dranono.Mobile.Services.Property.Services.Queries.TrackedPropertiesResponseModel
{
    public enum PaginationDirection
    {
        Next,
        Previous
    }
}
