using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Dranono.Mobile.Services.Common.Authentication.Services.Interfaces;
using Dranono.Mobile.Services.Common.Services;
using Xunit;

namespace Dranono.Mobile.Tests.Live
{
    /// <summary>
    /// UserSessionController.ExtractAuthCookie: what it keeps of the log-in response's Set-Cookie
    /// headers.
    /// </summary>
    public class CookieRulesTests
    {
        private sealed class Cache : IAuthenticationCacheController
        {
            public string AuthCookie { get; private set; }
            public string HashPBCookie { get; private set; }
            public DateTime? Expiry { get; private set; }

            public void SetAuthCookie(string authCookie) => AuthCookie = authCookie;
            public void SetHashPBCookie(string hashPBCookie) => HashPBCookie = hashPBCookie;
            public void SetAuthCookieExpiry(DateTime? expiry) => Expiry = expiry;
            public void Reset() => throw new NotSupportedException();
        }

        private static Cache Extract(params string[] setCookies)
        {
            var headers = new HttpResponseMessage().Headers;
            foreach (var cookie in setCookies)
                headers.TryAddWithoutValidation("Set-Cookie", cookie);
            var cache = new Cache();
            new UserSessionController(cache, null).ExtractAuthCookie(headers);
            return cache;
        }

        [Fact]
        public void BothCookies_AreKept_WithTheExpiryInUtc()
        {
            var cache = Extract(".PB=ab12; expires=Sun, 13 Dec 2026 20:00:00 GMT; path=/; HttpOnly",
                ".HashPB=cd34; expires=Sun, 13 Dec 2026 20:00:00 GMT; path=/; HttpOnly",
                ".SessionExpire=2026-12-13T20%3A00%3A00Z; path=/");

            Assert.Equal("ab12", cache.AuthCookie);
            Assert.Equal("cd34", cache.HashPBCookie);
            Assert.Equal(new DateTime(2026, 12, 13, 20, 0, 0), cache.Expiry);
            Assert.Equal(DateTimeKind.Utc, cache.Expiry.Value.Kind);
        }

        [Fact]
        public void ACookieWithoutAnExpiry_LastsTwentySeconds()
        {
            var before = DateTime.Now;

            var cache = Extract(".PB=ab12; path=/", ".HashPB=cd34; path=/");

            Assert.InRange(cache.Expiry.Value, before.AddSeconds(20), DateTime.Now.AddSeconds(20));
        }

        [Theory]
        [InlineData(".PB=ab12; path=/", null, typeof(InvalidOperationException))]
        [InlineData(".PB=ab12", ".HashPB=cd34;", typeof(ArgumentOutOfRangeException))]
        public void AMissingOrUnendedCookie_Throws(string pb, string hashPb, Type error)
        {
            Assert.Throws(error, () => Extract(hashPb == null ? new[] { pb } : new[] { pb, hashPb }));
        }
    }
}
