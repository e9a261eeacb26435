// Stand-in for the Android web view of NativeWebViewModel (and ModalWebViewModel): it sets the
// session cookie as the Android cookie manager would, and hands each page it is to load, the one it
// opens on and each link followed inside it (the console's "follow" command), to HandleNavigation
// as its web view client does; a page the app leaves to the web view prints as loaded.
using System;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Core.Common.ViewModels;

namespace Dranono.Mobile.Droid.Views
{
    public static class NativeWebView
    {
        public static void Open(ConsoleShell shell, NativeWebViewModel viewModel)
        {
            if (!string.IsNullOrEmpty(viewModel.PBCookie) && Uri.TryCreate(viewModel.Url, UriKind.Absolute, out var page))
                shell.Print($"[web view] cookie .PB={viewModel.PBCookie} for {page.Host}");
            Follow(shell, viewModel, viewModel.Url);
        }

        public static void Follow(ConsoleShell shell, NativeWebViewModel viewModel, string url)
        {
            if (!viewModel.HandleNavigation(url, viewModel.PageTitle))
                shell.Print($"[web view] loads {url}");
        }
    }
}
