/*
 * Shows a small fixed-size window with a status label and a progress bar while an update
 * downloads. The title bar has no buttons, so the code that shows the window must also close it.
 * ReportProgress can be called from any thread: off the UI thread it re-queues itself through
 * BeginInvoke. The bar runs as a marquee when progress is indeterminate, and otherwise shows a
 * percentage of total bytes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VirtualMailer.Helpers
{
    internal sealed class UpdateProgressDialog : Form
    {
        private readonly Label statusLabel;
        private readonly ProgressBar progressBar;

        /// <summary>
        /// The window starts in marquee mode with placeholder text until the first progress report
        /// arrives.
        /// </summary>
        public UpdateProgressDialog()
        {
            Text = "Updating Virtual Mailer";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 96);

            statusLabel = new Label
            {
                AutoSize = false,
                Location = new Point(16, 14),
                Size = new Size(388, 34),
                Text = "Preparing update..."
            };

            progressBar = new ProgressBar
            {
                Location = new Point(16, 54),
                Size = new Size(388, 20),
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30
            };

            Controls.Add(statusLabel);
            Controls.Add(progressBar);
        }

        public void ReportProgress(UpdateDownloadProgress progress)
        {
            // Null reports and reports after disposal are ignored.
            if (progress == null || IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                // BeginInvoke queues the update without waiting, so this call returns before the
                // label and bar change. Queued reports run in order.
                BeginInvoke(new Action<UpdateDownloadProgress>(ReportProgress), progress);
                return;
            }

            statusLabel.Text = BuildStatusText(progress);

            if (progress.IsIndeterminate)
            {
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.MarqueeAnimationSpeed = 30;
                return;
            }

            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.MarqueeAnimationSpeed = 0;
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;

            if (progress.TotalBytes.HasValue && progress.TotalBytes.Value > 0)
            {
                // Example: 3,500,000 of 10,000,000 bytes gives 35. The result is clamped to 0–100,
                // so a byte count above the total shows 100.
                double percent = Math.Min(100, Math.Round((double)progress.BytesDownloaded / progress.TotalBytes.Value * 100));
                progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, (int)percent));
            }
            else
            {
                // When progress is determinate but the total is unknown, the bar stays empty.
                progressBar.Value = 0;
            }
        }

        /// <summary>
        /// The byte counts are added on a second line only when the total is known and progress is
        /// determinate. Leading and trailing parentheses are trimmed from Common.BytesToString's
        /// output.
        /// </summary>
        private static string BuildStatusText(UpdateDownloadProgress progress)
        {
            if (!progress.TotalBytes.HasValue || progress.TotalBytes.Value <= 0 || progress.IsIndeterminate)
            {
                return progress.StatusText;
            }

            string downloaded = Common.BytesToString(progress.BytesDownloaded).Trim('(', ')');
            string total = Common.BytesToString(progress.TotalBytes.Value).Trim('(', ')');
            return $"{progress.StatusText}\r\n{downloaded} of {total}";
        }
    }
}
