using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dranono.Mobile.Shared.Common.Infrastructure
{
    /// <summary>
    /// Asks the platform's store for an in-app review; false when it cannot.
    /// </summary>
    public interface IReviewRequestor
    {
        bool RequestReview();
    }

    /// <summary>
    /// Opens the app's page in the platform's store.
    /// </summary>
    public interface IStoreActivityLauncher
    {
        void RedirectToPbAppStorePage();
    }

    public interface IScreenHelper
    {
        Rectangle ScreenSize { get; }
        Thickness ScreenOffsets { get; }
    }

    public interface IVersionService
    {
        string GetVersionString();
    }

    /// <summary>
    /// DownloadPdf saves a PDF and gives its local path, or an empty string when it fails;
    /// ViewPdf opens a saved one.
    /// </summary>
    public interface IPdfHandler
    {
        Task<string> DownloadPdf(string url, string localfilename = null, bool isPbHosted = true);
        void ViewPdf(string localPath);
    }
}
