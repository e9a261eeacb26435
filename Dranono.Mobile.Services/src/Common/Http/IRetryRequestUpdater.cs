/*
 * Asynchronously adjusts an HttpRequestMessage, given the Polly execution Context passed in for
 * the attempt.
 */
using Polly;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dranono.Mobile.Services.Common.Http
{
    public interface IRetryRequestUpdater
    {
        Task UpdateRequest(HttpRequestMessage request, Context context);
    }
}
