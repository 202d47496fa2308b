/*
 * Loads an HTML string into a WinForms WebView2 control that uses its own user data folder under
 * local application data. Navigations and new-window requests to http, https or mailto addresses
 * are sent to Common.OpenWebLink instead of opening in the control. NavigateToHtmlAsync creates
 * the environment, initializes the control, attaches the link handlers and then navigates. It
 * returns quietly whenever the control has been disposed.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace VirtualMailer.Helpers
{
    /// <summary>
    /// Shared WebView2 setup for the News Feed window and embedded website feed page.
    /// </summary>
    internal static class NewsFeedWebViewHelper
    {
        internal static async Task NavigateToHtmlAsync(WebView2 webView, string scopeFolder, string htmlContent)
        {
            if (webView == null)
            {
                throw new ArgumentNullException(nameof(webView));
            }

            if (webView.IsDisposed || webView.Disposing)
            {
                return;
            }

            CoreWebView2Environment environment = await CreateNewsWebViewEnvironmentAsync(scopeFolder);
            // The control is checked again after each await, because it can be disposed while
            // environment creation or core initialization is pending.
            if (webView.IsDisposed || webView.Disposing)
            {
                return;
            }

            await webView.EnsureCoreWebView2Async(environment);
            if (webView.IsDisposed || webView.Disposing || webView.CoreWebView2 == null)
            {
                return;
            }

            // The handlers are attached before NavigateToString, so links in the loaded page are
            // already intercepted.
            ConfigureExternalLinkHandling(webView.CoreWebView2);
            // A null htmlContent is replaced by an empty string instead of being passed on.
            webView.NavigateToString(htmlContent ?? string.Empty);
        }

        private static async Task<CoreWebView2Environment> CreateNewsWebViewEnvironmentAsync(string scopeFolder)
        {
            // A null or blank scopeFolder falls back to "NewsFeed"; otherwise the trimmed value
            // becomes the last path segment, so "  Site " gives ...\WebView2\Site.
            string safeFolderName = string.IsNullOrWhiteSpace(scopeFolder) ? "NewsFeed" : scopeFolder.Trim();
            string userDataDirectory = Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MisaTro", "VirtualMailer", "WebView2"),
                safeFolderName);

            // CreateDirectory does nothing if the folder already exists, so repeat calls with the
            // same scope reuse one folder.
            Directory.CreateDirectory(userDataDirectory);
            return await CoreWebView2Environment.CreateAsync(null, userDataDirectory);
        }

        private static void ConfigureExternalLinkHandling(CoreWebView2 coreWebView)
        {
            coreWebView.NavigationStarting += (sender, args) =>
            {
                // Other schemes, relative URIs and unparsable URIs return here, and the WebView
                // performs the navigation itself.
                if (!IsExternalHttpUri(args.Uri))
                {
                    return;
                }

                args.Cancel = true;
                Common.OpenWebLink(args.Uri);
            };

            coreWebView.NewWindowRequested += (sender, args) =>
            {
                if (!IsExternalHttpUri(args.Uri))
                {
                    return;
                }

                args.Handled = true;
                Common.OpenWebLink(args.Uri);
            };
        }

        private static bool IsExternalHttpUri(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                return false;
            }

            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri parsedUri))
            {
                return false;
            }

            return parsedUri.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                || parsedUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                || parsedUri.Scheme.Equals(Uri.UriSchemeMailto, StringComparison.OrdinalIgnoreCase);
        }
    }
}
