/*
 * Contract for storing an auth cookie, a hash cookie and an optional expiry, plus a parameterless
 * Reset.
 */
using System;

namespace Dranono.Mobile.Services.Common.Authentication.Services.Interfaces
{
    public interface IAuthenticationCacheController 
    {
        void SetAuthCookie(string authCookie);

        void SetHashPBCookie(string hashPBCookie);

        void SetAuthCookieExpiry(DateTime? expiry);

        void Reset();
    }
}
