// Stands in for the company's servers: the website's staff sign-in, which the app's developer tools check a password against.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Dranono.Backend
{
    public static class DeveloperEndpoints
    {
        /// <summary>
        /// The development certificate of the HTTPS listener, made once in the program's folder;
        /// the .pem beside it is what a machine (or the host's SSL_CERT_FILE) trusts.
        /// </summary>
        private const string CertificateName = "dev-cert";

        public static void Map(WebApplication app, BackendStore store)
        {
            // DeveloperModeAuthService asks "https://" + the configuration's UKDomain with its own
            // HttpClient. When UKDomain names a loopback address and port, this server also
            // listens there, with HTTPS, beside the addresses it was given.
            if (Uri.TryCreate("https://" + (string)store.AppConfig()["UKDomain"], UriKind.Absolute, out var website)
                && IPAddress.TryParse(website.Host.Trim('[', ']'), out var address) && IPAddress.IsLoopback(address))
            {
                foreach (var url in (app.Configuration["urls"] ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries))
                    app.Urls.Add(url);
                app.Urls.Add(website.GetLeftPart(UriPartial.Authority));
                var certificate = Certificate();
                app.Services.GetRequiredService<IOptions<KestrelServerOptions>>().Value.ConfigureHttpsDefaults(https => https.ServerCertificate = certificate);
            }

            // DeveloperModeAuthService.IsValidDeveloperPassword: basic auth against the website's
            // root; a staff account of the data file gets a page, anyone else 401.
            app.MapGet("/", (HttpRequest request) =>
            {
                var header = (string)request.Headers.Authorization ?? string.Empty;
                var credentials = header.StartsWith("Basic ", StringComparison.Ordinal)
                    ? Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2)
                    : new string[0];
                var staff = credentials.Length == 2
                    ? store.Data["developers"]?.AsArray().FirstOrDefault(d => (string)d["username"] == credentials[0] && (string)d["password"] == credentials[1])
                    : null;
                return staff == null
                    ? Results.Text("Staff sign-in required.", "text/plain", statusCode: 401)
                    : Results.Text($"Signed in as {staff["username"]}.", "text/plain");
            });
        }

        private static X509Certificate2 Certificate()
        {
            var pfx = Path.Combine(AppContext.BaseDirectory, CertificateName + ".pfx");
            if (!File.Exists(pfx))
            {
                using var key = RSA.Create(2048);
                var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                names.AddIpAddress(IPAddress.IPv6Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
                // Written beside, then moved in place, so that two servers starting at once keep one.
                var temporary = pfx + "." + Guid.NewGuid().ToString("N");
                File.WriteAllBytes(temporary, made.Export(X509ContentType.Pfx));
                try
                {
                    File.Move(temporary, pfx);
                    File.WriteAllText(Path.ChangeExtension(pfx, ".pem"), made.ExportCertificatePem());
                }
                catch (IOException)
                {
                    File.Delete(temporary);
                }
            }

            return X509CertificateLoader.LoadPkcs12FromFile(pfx, null);
        }
    }
}
