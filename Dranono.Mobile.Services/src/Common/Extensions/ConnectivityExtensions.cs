/*
 * Polls the connectivity service until internet is reported or the retries run out.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Services.Interfaces;

namespace Dranono.Mobile.Services.Common.Extensions
{
    public static class ConnectivityExtensions
    {
        /// <summary>
        /// Waits 500 ms before each check, so the default 10 tries give up and return false after
        /// about 5 s; a count of zero or less still checks once, because the loop is do-while.
        /// </summary>
        public static async Task<bool> AwaitConnected(this IConnectivityService connectivity, int numberOfRetries = 10)
        {
            var retryCount = 0;
            do
            {
                await Task.Delay(500);

                if (connectivity.IsInternetConnected())
                {
                    return true;
                }
                
                retryCount++;
            } while (retryCount < numberOfRetries);

            return false;
        }
}
}
