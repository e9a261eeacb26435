namespace Dranono.Mobile.Services.Common.Http.Utils
{
    public static class Url
    {
        /// <summary>
        /// Joins a base URL and a path with exactly one slash between them, e.g.
        /// "https://a.example/" and "/api/x?y=1" give "https://a.example/api/x?y=1".
        /// </summary>
        public static string Combine(string baseUrl, string path)
        {
            if (string.IsNullOrEmpty(path) || path == "/")
                return baseUrl;
            return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
        }
    }
}
