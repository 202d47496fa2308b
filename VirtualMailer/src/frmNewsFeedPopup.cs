/*
 * Shows a news feed in a dialog. The constructor builds a WebView filling the window above a
 * bottom panel that holds a Dismiss button. Once the form is shown, the feed is rendered to HTML
 * and loaded into the WebView, and loading errors never reach the user.
 */
using System;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;
using VirtualMailer.Services;

namespace VirtualMailer
{
    public class FrmNewsFeedPopup : RadForm
    {
        private readonly NewsFeed feed;
        private readonly WebView2 newsWebView;
        private readonly Panel bottomPanel;
        private readonly RadButton btnDismiss;

        public FrmNewsFeedPopup(NewsFeed feed)
        {
            // A null feed is replaced by an empty one, so rendering always gets an object.
            this.feed = feed ?? new NewsFeed();

            Text = "Virtual Mailer News";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(980, 680);
            MinimumSize = new System.Drawing.Size(760, 520);
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;

            newsWebView = new WebView2
            {
                Dock = DockStyle.Fill,
                DefaultBackgroundColor = AppTheme.Base
            };

            bottomPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 58,
                Padding = new Padding(10)
            };

            btnDismiss = new RadButton
            {
                Text = "Dismiss",
                Size = new System.Drawing.Size(130, 34),
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            // Keeps the button 10 pixels from the panel's right edge, and the Resize handler
            // repeats this placement when the width changes. Example: a 960-pixel panel puts the
            // button's left edge at 960 - 130 - 10 = 820.
            btnDismiss.Location = new System.Drawing.Point(bottomPanel.Width - btnDismiss.Width - 10, 12);
            btnDismiss.Click += BtnDismiss_Click;
            bottomPanel.Resize += (s, e) =>
            {
                btnDismiss.Location = new System.Drawing.Point(bottomPanel.Width - btnDismiss.Width - 10, 12);
            };

            bottomPanel.Controls.Add(btnDismiss);
            // The fill control is added before the bottom-docked panel, so docking gives the panel
            // its 58-pixel strip first and the WebView the rest.
            Controls.Add(newsWebView);
            Controls.Add(bottomPanel);

            // Content is loaded when the form is first shown, not in the constructor.
            this.Shown += FrmNewsFeedPopup_Shown;
        }

        private void BtnDismiss_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private async void FrmNewsFeedPopup_Shown(object sender, EventArgs e)
        {
            await LoadNewsAsync();
        }

        /// <summary>
        /// Renders the feed and navigates the WebView to it. Every exception is swallowed,
        /// including the one raised when the form closes mid-load, so a failure leaves the view
        /// empty.
        /// </summary>
        private async System.Threading.Tasks.Task LoadNewsAsync()
        {
            try
            {
                string html = NewsFeedHtmlRenderer.Render(feed);
                await NewsFeedWebViewHelper.NavigateToHtmlAsync(
                    newsWebView,
                    "PopupFeed",
                    html);
            }
            catch (ObjectDisposedException)
            {
                // Form was closed before content finished loading.
            }
            catch
            {
                // Non-blocking UI.
            }
        }
    }
}
