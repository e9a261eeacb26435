/*
 * Refit interface: the empty Post route sends each query to the client's base address, with the
 * request as the body and options in the PbRequestOptionsHeader header.
 */
using System.Threading.Tasks;
using Refit;

namespace Dranono.Mobile.Services.Common.GraphQL
{
    public interface IGraphQLService
    {
        [Post("")]
        Task<ApiResponse<T>> ExecuteQuery<T>([Header("PbRequestOptionsHeader")] string options, [Body] GraphQLRequest query);
    }
}
