/*
 * Implements the OidcClient browser step in a WPF window. The window opens on the start URL. The
 * first navigation that begins with the end URL is stopped and returned as a success. Closing the
 * window returns a user cancel, and a cancelled token cancels the task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using IdentityModel.OidcClient.Browser;

namespace Presentation.WPF.ConfigTool.Helpers
{
    /// <summary>
    /// Shows the identity provider's pages in a window and returns the redirect back to the
    /// client's end URL; closing the window cancels the login.
    /// </summary>
    public class WpfEmbeddedBrowser : IBrowser
    {
        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            // Every path uses TrySet, so the first outcome wins. When a success closes the window,
            // Closing fires too, and its UserCancel is ignored.
            var result = new TaskCompletionSource<BrowserResult>();
            var browser = new WebBrowser();
            var window = new Window { Width = 900, Height = 650, Title = "Login", Content = browser, WindowStartupLocation = WindowStartupLocation.CenterScreen };

            browser.Navigating += (sender, e) =>
            {
                // The match is a case-insensitive prefix, so the query string and fragment that
                // carry the response are kept in Response.
                if (e.Uri.AbsoluteUri.StartsWith(options.EndUrl, StringComparison.OrdinalIgnoreCase))
                {
                    // Stops the browser from loading the redirect target.
                    e.Cancel = true;
                    result.TrySetResult(new BrowserResult { ResultType = BrowserResultType.Success, Response = e.Uri.AbsoluteUri });
                    window.Close();
                }
            };
            window.Closing += (sender, e) => result.TrySetResult(new BrowserResult { ResultType = BrowserResultType.UserCancel });
            cancellationToken.Register(() =>
            {
                result.TrySetCanceled();
                // The token callback can run on another thread, so the window is closed through
                // its dispatcher.
                window.Dispatcher.BeginInvoke(new Action(window.Close));
            });

            window.Show();
            browser.Navigate(options.StartUrl);
            // Returns at once. The task completes later through one of the handlers.
            return result.Task;
        }
    }
}
