/*
 * Downloads a document over HTTP into an exports folder inside the app's private files directory
 * and returns a content URI for it, then opens such URIs in an external viewer app. DownloadPdf
 * picks the HTTP client from the hosting flag, sends its options as JSON in a request header,
 * decides the local file name, checks that the resolved file stays inside the exports folder, and
 * overwrites any previous copy. A bad status, missing content, a path outside the folder or an
 * unwritten file each yield an empty string, while exceptions from the request or file I/O still
 * propagate.
 */
using Android.Content;
using Dranono.Mobile.Shared.Common.Infrastructure;
using Android.Net;
using AndroidX.Core.Content;
using Java.IO;
using Dranono.Mobile.Droid.ExtensionMethods;
using Dranono.Mobile.Services.Common.Http;
using Dranono.Mobile.Services.Common.Http.Options;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using File = Java.IO.File;

namespace Dranono.Mobile.Droid.Utils
{
    public class PdfHandler : IPdfHandler
    {
        private readonly IHttpClientFactory _httpClientFactory;

        public PdfHandler(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public async Task<string> DownloadPdf(string url, string localfilename = null, bool isPbHosted = true)
        {
            var uri = new System.Uri(url);
            var httpOptions = new HttpServiceOptions()
            {
                ClientType = isPbHosted
                ? HttpClientType.Dranono
                : HttpClientType.External,
                RequestTaskType = HttpRequestTaskType.AwaitableLongTimeOut,
            };

            var client = _httpClientFactory.GetHttpClient(httpOptions.ClientType);

            var msg = new HttpRequestMessage(HttpMethod.Get, uri);
            msg.Headers.Add("PbRequestOptionsHeader", httpOptions.ToJson());

            var response = await client.SendAsync(msg);

            if (!response.IsSuccessStatusCode)
            {
                return string.Empty;
            }

            if (response?.Content == null)
            {
                return string.Empty;
            }

            // Name precedence is a Content-Disposition file name with its quotes trimmed, then
            // localfilename, then a generated name stamped with the current local time.
            var fileName = localfilename;
            if (!string.IsNullOrWhiteSpace(response.Content.Headers.ContentDisposition?.FileName))
            {
                fileName = response.Content.Headers.ContentDisposition.FileName.Trim('"');
            }
            else if (string.IsNullOrWhiteSpace(localfilename))
            {
                fileName = string.Format("dranono_{0:yyyy-MM-dd_HH-mm-ss}.pdf", DateTime.Now);
            }

            var context = global::Android.App.Application.Context;
            var file = await response.Content.ReadAsByteArrayAsync();

            var dir = new File(context.FilesDir, "exports");
            if (!dir.Exists())
            {
                dir.Mkdir();
            }

            var receiveFile = new File(dir, fileName);
            // The canonical path resolves segments such as "..", so a name like ../a.pdf that
            // lands outside exports is rejected with an empty result.
            if (!IsInsideFolder(dir, receiveFile))
            {
                return string.Empty;
            }

            if (receiveFile.Exists())
            {
                receiveFile.Delete();
            }

            if (!receiveFile.Exists())
            {
                System.IO.File.WriteAllBytes(receiveFile.Path, file);
                if (!receiveFile.Exists())
                {
                    return string.Empty;
                }
            }

            // FileProvider needs an authority matching a provider declared for the app. Here that
            // authority is the package name plus .provider.
            return FileProvider.GetUriForFile(context, context.PackageName + ".provider", receiveFile)
                               .ToString();
        }

        public void ViewPdf(string localPath)
        {
            // localPath is parsed as a URI string, such as the one DownloadPdf returns, rather
            // than as a plain file path.
            var pdfUri = Android.Net.Uri.Parse(localPath);

            var intent = new Intent(Intent.ActionView);
            string mimeType = MimeTypeFromFileExtension(localPath);
            intent.SetDataAndType(pdfUri, mimeType);

            // The read grant lets the viewer open the content URI. NewTask is required because the
            // activity is started from the application context rather than from an activity.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewDocument |
                            ActivityFlags.NewTask);

            try
            {
                Android.App.Application.Context.StartActivity(intent);
            }
            catch (Exception)
            {
                Android.Widget.Toast
                       .MakeText(Android.App.Application.Context, "No Application Available to View contract file",
                                 Android.Widget.ToastLength.Short).Show();
            }
        }

        private static bool IsInsideFolder(File folder, File file)
        {
            // Appending the separator keeps a sibling such as exports2 from passing as a match for
            // exports.
            var folderPath = folder.CanonicalPath + File.Separator;
            return file.CanonicalPath.StartsWith(folderPath, StringComparison.Ordinal);
        }

        private string MimeTypeFromFileExtension(string fileName)
        {
            // Extensions are compared in lower case. An unknown or missing extension yields an
            // empty MIME type.
            switch (Path.GetExtension(fileName)?.ToLower())
            {
                case ".pdf":
                    return "application/pdf";
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".gif":
                    return "image/gif";
                case ".bmp":
                    return "image/bmp";
                default:
                    return string.Empty;
            }
        }
    }
}
