using System;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Services.Storage.Cache;
using Dranono.Mobile.Tests.Support;
using MvvmCross;
using Xunit;

namespace Dranono.Mobile.Tests.Services
{
    /// <summary>
    /// The app's cache (LiteDbCacheStorageProvider, in the data folder): entries with and without
    /// an expiry.
    /// </summary>
    [Collection(InProcess.Name)]
    public class CacheStorageTests
    {
        private readonly ICacheStorageService _cache;

        public CacheStorageTests()
        {
            InProcess.Build();
            _cache = Mvx.IoCProvider.Resolve<ICacheStorageService>();
        }

        [Fact]
        public void AnEntry_ReadsBackUntilItExpires_ThenAsNothing()
        {
            _cache.Add("live", "a", TimeSpan.FromMinutes(10));
            _cache.Add("gone", "b", TimeSpan.Zero);
            _cache.Add("kept", "c");

            Assert.Equal(("a", false), (_cache.Get<string>("live"), _cache.HasExpired("live")));
            Assert.Equal((null, true), (_cache.Get<string>("gone"), _cache.HasExpired("gone")));
            Assert.Equal(("c", false), (_cache.Get<string>("kept"), _cache.HasExpired("kept")));
            Assert.Equal((null, true), (_cache.Get<string>("missing"), _cache.HasExpired("missing")));
        }

        [Fact]
        public void AddingAgain_ReplacesTheValueAndItsExpiry()
        {
            _cache.Add("User.AuthCookie", "old", TimeSpan.Zero);

            _cache.Add("User.AuthCookie", "new");

            Assert.Equal(("new", false), (_cache.Get<string>("User.AuthCookie"), _cache.HasExpired("User.AuthCookie")));
        }

        [Fact]
        public void ClearExpired_KeepsWhatHasNotExpired()
        {
            _cache.Add("live", 1, TimeSpan.FromMinutes(10));
            _cache.Add("gone", 2, TimeSpan.Zero);
            _cache.Add("kept", 3);

            _cache.ClearExpired();

            Assert.Equal((1, 0, 3), (_cache.Get<int>("live"), _cache.Get<int>("gone"), _cache.Get<int>("kept")));
        }

        /// <summary>
        /// The session cookie's expiry is kept here and compared in UTC before each request.
        /// </summary>
        [Fact]
        public void CookieExpiry_ReadsBackAsTheSameUtcTime_AMissingOneAsNull()
        {
            var expiry = new DateTime(2026, 12, 13, 20, 0, 0, DateTimeKind.Utc);

            _cache.Add("User.AuthCookieExpiry", (DateTime?)expiry);

            var read = _cache.To<DateTime?>("User.AuthCookieExpiry");
            Assert.Equal((expiry, DateTimeKind.Utc), (read.Value, read.Value.Kind));
            Assert.Null(_cache.To<DateTime?>("User.LoggedInUserDOB"));
        }
    }
}
