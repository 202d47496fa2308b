/*
 * Hosts the application's screens inside one window: a row of tiles across the top and a panel
 * docked below it, in which shared child forms held by Program are embedded as controls. Load
 * embeds those forms, wires each tile's hover and click handlers, shows the mail accounts screen,
 * and closes the splash form. A tile click hides every embedded form, clears every tile's Tag
 * flag, shows the form that matches the tile's Name, and marks that tile. Resize and Move keep a
 * record of the window's bounds so it can be hidden to the tray and put back in the same place,
 * with flags that stop its own hide and show calls from re-entering those handlers. It also checks
 * the news feed once at startup and runs the update download, then closes the window for
 * installation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Properties;
using System.Linq;
using System.Web;
using FormsScreen = System.Windows.Forms.Screen;
using VirtualMailer.Classes;
using Telerik.WinControls;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using VirtualMailer.Services;
using System.Threading.Tasks;

namespace VirtualMailer;

public partial class frmMain : RadForm
{
    public frmMain()
    {
        InitializeComponent();
        // The timer fires every 5000 ms. HideToTray starts it; RestoreFromTray, FormClosing, or a
        // tick that finds the window no longer hidden stops it.
        trayStatusTimer.Interval = 5000;
        trayStatusTimer.Tick += TrayStatusTimer_Tick;
    }
    /// <summary>
    /// Stays true until Load finishes, so Resize and Move events raised during setup neither record
    /// bounds nor hide the window to the tray.
    /// </summary>
    private bool formIsLoading = true;
    private bool hasCheckedStartupNews;
    /// <summary>
    /// The balloon hint appears only the first time the window is hidden to the tray.
    /// </summary>
    private bool hasShownTrayHint;
    /// <summary>
    /// Set around the hide and show sequences, so the Resize and Move events those steps raise
    /// don't overwrite the saved bounds or call HideToTray again.
    /// </summary>
    private bool suppressTrayResize;
    private bool isHiddenToTray;
    /// <summary>
    /// These fields hold the last normal-state bounds and whether the window was maximized, and
    /// RestoreFromTray uses them. The bounds stay Empty until the first capture.
    /// </summary>
    private FormWindowState trayRestoreWindowState = FormWindowState.Normal;
    private Rectangle trayRestoreBounds = Rectangle.Empty;
    /// <summary>
    /// This is the Windows Forms timer, so Tick runs on the UI thread and can update the tray icon
    /// text directly.
    /// </summary>
    private readonly Timer trayStatusTimer = new Timer();

    private void frmMain_Load(object sender, EventArgs e)
    {
        // initialize the panorama
        TelerikWinHelper.InitializePanorama(PanoramaTop);
        // show the license type in the title
        if (LicenseManager.CurrentLicense != null)
        {
            // The name comparison is exact. Any other license shows the name of its Type enum
            // value, so the title reads, for example, "Virtual Mailer - " plus that name.
            var licenseType = LicenseManager.CurrentLicense.Name == "Early Access User" ? "Early Access User" : LicenseManager.CurrentLicense.Type.ToString();
            Text = $"Virtual Mailer - {licenseType}";
        }

        // theme the screen
        var backgroundImage = Resources.MainScreen_Tile_Dark;
        // The tiled background image is drawn at 70% opacity.
        PanoramaTop.PanoramaElement.BackgroundImage = TelerikWinHelper.AdjustImageOpacity(backgroundImage, 0.7f);
        PanoramaTop.PanoramaElement.BackgroundImageLayout = ImageLayout.Tile;
        ApplyPanoramaAlignment();
        // Alignment is applied once here and again on every later panorama resize, because the
        // handler is attached only in Load.
        PanoramaTop.Resize += (s, args) => ApplyPanoramaAlignment();
        FormElement.Border.ForeColor = AppTheme.BaseLighter;

        // configure main form panel to be the parent for all controls initialized in the list
        MainPanel.Dock = DockStyle.Fill;

        // mail accounts list
        Program.MainMailAccounts.TopLevel = false;
        // TopLevel must be false before the form is added to Controls, because Windows Forms
        // refuses top-level forms as child controls. The same three steps repeat for each of the
        // six shared forms. After this, LoadMainPanel controls only their Visible flag.
        MainPanel.Controls.Add(Program.MainMailAccounts);
        Program.MainMailAccounts.Dock = DockStyle.Fill;
        Program.MainMailAccounts.Show();

        // campaign accounts list
        Program.MainCampaignAccounts.TopLevel = false;
        MainPanel.Controls.Add(Program.MainCampaignAccounts);
        Program.MainCampaignAccounts.Dock = DockStyle.Fill;
        Program.MainCampaignAccounts.Show();

        // mailing lists accounts list
        Program.MainMailingLists.TopLevel = false;
        MainPanel.Controls.Add(Program.MainMailingLists);
        Program.MainMailingLists.Dock = DockStyle.Fill;
        Program.MainMailingLists.Show();

        // template list
        Program.MainTemplateList.TopLevel = false;
        MainPanel.Controls.Add(Program.MainTemplateList);
        Program.MainTemplateList.Dock = DockStyle.Fill;
        Program.MainTemplateList.Show();

        // settings form
        Program.MainSettingsForm.TopLevel = false;
        MainPanel.Controls.Add(Program.MainSettingsForm);
        Program.MainSettingsForm.Dock = DockStyle.Fill;
        Program.MainSettingsForm.Show();

        // report form
        Program.MainReportForm.TopLevel = false;
        MainPanel.Controls.Add(Program.MainReportForm);
        Program.MainReportForm.Dock = DockStyle.Fill;
        Program.MainReportForm.Show();

        // theme all tile elements
        var tiles = PanoramaTop.Items.OfType<RadTileElement>();
        // Each tile's Click goes to LoadMainPanel, which picks the screen by the tile's Name, so a
        // tile's Name must match one of the switch cases there.
        foreach (var tile in tiles)
        {
            tile.Font = AppTheme.TileFont;
            tile.MouseEnter += TileMouseEnter;
            tile.MouseLeave += TileMouseLeave;
            tile.Click += LoadMainPanel;
        }

        // select the first tile to show a default screen
        LoadMainPanel(tileMailAccounts, null);
        // The flag is cleared before the bounds are captured, so from here on Resize and Move
        // record the window's position.
        formIsLoading = false;
        CaptureRestoreState();

        // The splash form is closed and disposed only after all embedded screens are built and the
        // default screen is shown.
        Program.SplashForm.Close();
        Program.SplashForm.Dispose();

        SetScreenTips();

        Logging.LogEntry("Done loading Main Form.");
    }

    /// <summary>
    /// The guard means the news check runs at most once per window. This is async void, so
    /// CheckAndShowNewsFeedPopupAsync catches and logs its own failures.
    /// </summary>
    private async void frmMain_Shown(object sender, EventArgs e)
    {
        if (hasCheckedStartupNews)
        {
            return;
        }

        hasCheckedStartupNews = true;
        await CheckAndShowNewsFeedPopupAsync();
    }

    private async Task CheckAndShowNewsFeedPopupAsync()
    {
        try
        {
            var latestFeed = await NewsFeedService.FetchLatestAsync();
            // The fetched feed is compared with the stored last-updated value, and the feed's own
            // timestamp comes back through updatedOn.
            var shouldShow = NewsFeedService.ShouldDisplayStartupPopup(
                latestFeed,
                Settings.Default.NewsFeedLastUpdated,
                out var updatedOn);

            if (!shouldShow)
            {
                return;
            }

            using (var popup = new FrmNewsFeedPopup(latestFeed))
            {
                popup.ShowDialog(this);
            }

            // The timestamp is saved only after the popup has been shown and closed. If the fetch
            // or the dialog throws, the setting is unchanged and the next start checks again.
            Settings.Default.NewsFeedLastUpdated = updatedOn;
            Settings.Default.Save();
        }
        catch (Exception error)
        {
            Logging.ErrLogger(error, $"{nameof(frmMain)}.{nameof(CheckAndShowNewsFeedPopupAsync)}");
        }
    }

    private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        trayStatusTimer.Stop();
        notifyIconTray.Visible = false;

        // Owned forms are copied into an array first, because closing one can change the
        // OwnedForms collection while the loop runs.
        var forms = new Form[OwnedForms.Length];
        OwnedForms.CopyTo(forms, 0);

        foreach (var form in forms)
        {
            form.Close();
            // If an owned form is still visible and not disposed after Close, its own closing was
            // refused. The main window's close is then canceled, and the remaining owned forms are
            // not asked to close.
            if (!form.Visible || form.IsDisposed)
            {
                continue;
            }

            e.Cancel = true;
            return;
        }
    }

    private void LoadMainPanel(object sender, EventArgs e)
    {
        // The sender must be a RadTileElement. Load calls this directly with tileMailAccounts and
        // null event arguments.
        var selectedTile = (RadTileElement)sender;

        //Hide all the screens
        Program.MainMailingLists.Visible = false;
        Program.MainCampaignAccounts.Visible = false;
        Program.MainMailAccounts.Visible = false;
        Program.MainTemplateList.Visible = false;
        Program.MainSettingsForm.Visible = false;
        Program.MainReportForm.Visible = false;
        // The contact form is created on first use, so it may be null or already disposed at this
        // point.
        if (Program.MainContactForm != null && !Program.MainContactForm.IsDisposed)
        {
            Program.MainContactForm.Visible = false;
        }

        // reset all tiles tags since they are used to add labels to the panels
        var tiles = PanoramaTop.Items.OfType<RadTileElement>();
        foreach (var tile in tiles)
        {
            // Setting Tag to false marks the tile as unselected, which lets TileMouseLeave reset
            // its colors instead of skipping it.
            tile.Tag = false;
            TileMouseLeave(tile, null);
        }

        //Show selected screen depending on the tile the user has selected
        switch (selectedTile.Name)
        {
            // These cases match the designer Name strings. An unmatched name leaves every screen
            // hidden and no tile marked.
            case "tileMailAccounts":
                Program.MainMailAccounts.Visible = true;
                selectedTile.Tag = true;
                break;
            case "tileCampaigns":
                Program.MainCampaignAccounts.Visible = true;
                selectedTile.Tag = true;
                break;
            case "tileMailLists":
                // The mailing lists screen is refreshed every time its tile is selected, before it
                // becomes visible.
                Program.MainMailingLists.SmartRefresh();
                Program.MainMailingLists.Visible = true;
                selectedTile.Tag = true;
                break;
            case "tileContacts":
                // This guarantees the contact form exists and is not disposed before Visible is
                // set.
                EnsureContactFormInitialized();
                Program.MainContactForm.Visible = true;
                selectedTile.Tag = true;
                break;
            case "tileTemplates":
                Program.MainTemplateList.Visible = true;
                selectedTile.Tag = true;
                break;
            case "tileSettings":
                Program.MainSettingsForm.Visible = true;
                selectedTile.Tag = true;
                break;
            case "tileReports":
                Program.MainReportForm.Visible = true;
                selectedTile.Tag = true;
                break;
        }

        // Highlight the selected tile after the switch
        var allTiles = PanoramaTop.Items.OfType<RadTileElement>();
        foreach (var tile in allTiles)
        {
            // This runs after the switch, so every tile's Tag already holds the final selection
            // when the helper is called for it.
            TelerikWinHelper.HighlightSelectedTile(PanoramaTop, tile);
        }
    }

    /// <summary>
    /// Recreates the contact form when it was never built or has been disposed, and embeds it in
    /// MainPanel the same way Load embeds the other screens.
    /// </summary>
    private void EnsureContactFormInitialized()
    {
        if (Program.MainContactForm != null && !Program.MainContactForm.IsDisposed)
        {
            return;
        }

        Program.MainContactForm = new frmMainContact();
        Program.MainContactForm.TopLevel = false;
        MainPanel.Controls.Add(Program.MainContactForm);
        Program.MainContactForm.Dock = DockStyle.Fill;
        Program.MainContactForm.Show();
    }

    private void TileMouseEnter(object sender, EventArgs e)
    {
        var tile = (RadTileElement)sender;

        // Check if the tile is already selected
        if (((bool?)tile?.Tag ?? false) == true)
        {
            return; // Do not change the appearance if the tile is selected
        }

        // Change the appearance of the tile that the user will be clicking
        tile.BackColor = AppTheme.BaseDarker;

        // The hover look is the darker fill with a one-pixel single border, and it applies only to
        // unselected tiles.
        tile.BorderBoxStyle = BorderBoxStyle.SingleBorder;
        tile.BorderWidth = 1;
        tile.BorderColor = AppTheme.TileBorderColor;

        tile.DrawBorder = true;
    }

    private void TileMouseLeave(object sender, EventArgs e)
    {
        var tile = (RadTileElement)sender;

        // Check if the tile is selected
        if ((bool?)tile?.Tag == true)
        {
            return; // Do not change the appearance if the tile is selected
        }

        // Restores the lighter fill and removes the border. LoadMainPanel also calls this with
        // null arguments to reset every tile.
        tile.BackColor = AppTheme.BaseLighter;
        tile.BorderWidth = 0;
        tile.DrawBorder = false;
    }

    public void ApplyPanoramaAlignment()
    {
        // An empty setting keeps the Center default.
        var alignmentSetting = Settings.Default.PanoramaAlignment;
        var alignment = HorizontalAlignment.Center;
        if (!string.IsNullOrEmpty(alignmentSetting))
        {
            Enum.TryParse(alignmentSetting, out alignment);
        }

        if (!string.IsNullOrEmpty(alignmentSetting))
        {
            Enum.TryParse(alignmentSetting, out alignment);
        }

        TelerikWinHelper.UpdatePanoramaAlignment(PanoramaTop, alignment);
    }

    /// <summary>
    /// This is async void, so the outer catch must handle failures in both the dialog and the
    /// download, and it reports them to the user only while the form still exists.
    /// </summary>
    public async void ShowUpdateNotification(UpdateInfo updateInfo)
    {
        try
        {
            // Log notification
            Logging.LogEntry($"Displaying update notification to user: {updateInfo.LatestVersion} available");

            // Build the notification message
            var message = $"A new version of Virtual Mailer is available!\n\n" +
                         $"Current Version: {updateInfo.CurrentVersion}\n" +
                         $"Latest Version: {updateInfo.LatestVersion}\n" +
                         $"Release Date: {updateInfo.ReleaseDate}\n\n" +
                         $"Would you like to download and install the update now?\n\n" +
                         $"Virtual Mailer will close after the download completes.";

            // Show the notification dialog
            var result = MessageBoxHelper.Show(this, message, "Update Available", MessageBoxButtons.YesNo, RadMessageIcon.Info);

            // If user clicked Yes, download and install the update
            if (result == DialogResult.Yes)
            {
                Logging.LogEntry($"User chose to download and install update from: {updateInfo.DownloadUrl}");

                // The window is disabled during the download, and its earlier Enabled state is put
                // back in finally, but only if the form was not disposed meanwhile.
                var originalEnabledState = Enabled;
                PendingUpdateInstall pendingInstall = null;
                using (var progressDialog = new UpdateProgressDialog())
                {
                    try
                    {
                        progressDialog.Show(this);
                        // Update makes the progress dialog paint before the first await hands
                        // control back to the message loop.
                        progressDialog.Update();
                        Enabled = false;

                        // Progress<T> is created on the UI thread, so reports raised by the
                        // download are posted back to that thread for the dialog.
                        var progress = new Progress<UpdateDownloadProgress>(progressDialog.ReportProgress);
                        pendingInstall = await AppUpdateManager.DownloadUpdateAsync(updateInfo, progress);
                    }
                    finally
                    {
                        if (!progressDialog.IsDisposed)
                        {
                            progressDialog.Close();
                        }

                        if (!IsDisposed)
                        {
                            Enabled = originalEnabledState;
                        }
                    }
                }

                // The close is attempted only after the progress dialog has been disposed. A false
                // result means some window refused to close.
                if (!RequestApplicationShutdownForUpdate(pendingInstall))
                {
                    MessageBoxHelper.Show(
                        this,
                        "The update was downloaded, but Virtual Mailer could not close because another window canceled shutdown.\n\n" +
                        "Close or save any open work and run the update again.",
                        "Update Ready",
                        MessageBoxButtons.OK,
                        RadMessageIcon.Info);
                }
            }
            else
            {
                Logging.LogEntry("User dismissed update notification");
            }
        }
        catch (Exception ex)
        {
            Logging.LogEntry("Error displaying update notification: " + ex.Message);
            Logging.ErrLogger(ex, $"{nameof(frmMain)}.{nameof(ShowUpdateNotification)}");

            if (!IsDisposed)
            {
                MessageBoxHelper.Show(
                    this,
                    "Virtual Mailer could not download or start the update.\n\n" + ex.Message,
                    "Update Failed",
                    MessageBoxButtons.OK,
                    RadMessageIcon.Error);
            }
        }
    }

    /// <summary>
    /// Program.PendingUpdateInstall is set before Close, because Close runs FormClosing
    /// synchronously. A disposed form afterwards means the shutdown went ahead. Otherwise the value
    /// is cleared, so a canceled shutdown leaves no install pending.
    /// </summary>
    private bool RequestApplicationShutdownForUpdate(PendingUpdateInstall pendingInstall)
    {
        Program.PendingUpdateInstall = pendingInstall;
        Logging.LogEntry("Update downloaded. Requesting application shutdown for installation.");

        Close();
        if (IsDisposed)
        {
            return true;
        }

        Logging.LogEntry("Application shutdown for update was canceled.");
        Program.PendingUpdateInstall = null;
        return false;
    }

    private void frmMain_Resize(object sender, EventArgs e)
    {
        // During Load, or inside HideToTray and RestoreFromTray, resize events are ignored
        // completely.
        if (formIsLoading || suppressTrayResize)
        {
            return;
        }

        // The bounds are recorded before the minimize check, and only while the window is visible
        // and not minimized, so the saved state is the one from just before minimizing.
        if (!isHiddenToTray && WindowState != FormWindowState.Minimized)
        {
            CaptureRestoreState();
        }

        // Hiding on minimize needs both the user setting and the license check. Otherwise
        // minimizing works normally.
        if (!Settings.Default.MinimizeToTrayEnabled || !LicenseEnforcer.CanUseMinimizeToTray())
        {
            return;
        }

        if (WindowState != FormWindowState.Minimized)
        {
            return;
        }

        HideToTray();
    }

    private void frmMain_Move(object sender, EventArgs e)
    {
        if (formIsLoading || suppressTrayResize || isHiddenToTray)
        {
            return;
        }

        // Only moves in the normal state are recorded. Moves while maximized or minimized leave
        // the saved bounds as they are.
        if (WindowState == FormWindowState.Normal)
        {
            CaptureRestoreState();
        }
    }

    private void notifyIconTray_DoubleClick(object sender, EventArgs e)
    {
        RestoreFromTray();
    }

    private void mnuTrayRestore_Click(object sender, EventArgs e)
    {
        RestoreFromTray();
    }

    /// <summary>
    /// Called from Resize while the window is already minimized. CaptureRestoreState then matches
    /// neither branch, so the bounds recorded before minimizing are kept.
    /// </summary>
    private void HideToTray()
    {
        if (isHiddenToTray)
        {
            return;
        }

        suppressTrayResize = true;
        try
        {
            CaptureRestoreState();
            // The tooltip text is set before the icon becomes visible, so the icon never appears
            // with stale text.
            UpdateTrayStatusText();
            notifyIconTray.Visible = true;
            isHiddenToTray = true;
            ShowInTaskbar = false;
            Hide();
        }
        finally
        {
            suppressTrayResize = false;
        }

        if (!hasShownTrayHint)
        {
            notifyIconTray.BalloonTipTitle = "Virtual Mailer";
            notifyIconTray.BalloonTipText = GetTrayBalloonTipText();
            // The hint balloon asks for 3000 ms. Its text counts campaigns executing at this
            // moment.
            notifyIconTray.ShowBalloonTip(3000);
            hasShownTrayHint = true;
        }

        trayStatusTimer.Start();
    }

    private void RestoreFromTray()
    {
        if (!isHiddenToTray)
        {
            return;
        }

        suppressTrayResize = true;
        trayStatusTimer.Stop();
        try
        {
            // The saved bounds go through size and on-screen checks before use, so a window hidden
            // on a monitor that is now gone still comes back visible.
            var targetBounds = GetSafeRestoreBounds();
            var restoreState = trayRestoreWindowState == FormWindowState.Maximized
                ? FormWindowState.Maximized
                : FormWindowState.Normal;

            ShowInTaskbar = true;
            // Manual start position stops Show from centering the window again.
            StartPosition = FormStartPosition.Manual;
            Show();
            // Switching to Normal before setting DesktopBounds makes the bounds apply to the
            // normal-state rectangle. Maximized is then reapplied on top of it, so un-maximizing
            // later returns to the saved bounds.
            WindowState = FormWindowState.Normal;
            DesktopBounds = targetBounds;
            WindowState = restoreState;
            BringToFront();
            Activate();
            notifyIconTray.Visible = false;
            notifyIconTray.Text = "Virtual Mailer";
            isHiddenToTray = false;
        }
        finally
        {
            suppressTrayResize = false;
        }
    }

    private void CaptureRestoreState()
    {
        // A minimized window matches neither branch, so the last saved values stay in place.
        if (WindowState == FormWindowState.Normal)
        {
            trayRestoreBounds = DesktopBounds;
            trayRestoreWindowState = FormWindowState.Normal;
            return;
        }

        if (WindowState == FormWindowState.Maximized)
        {
            trayRestoreWindowState = FormWindowState.Maximized;
            // RestoreBounds is taken only when it has a positive size. Otherwise the earlier
            // normal bounds are kept.
            if (RestoreBounds.Width > 0 && RestoreBounds.Height > 0)
            {
                trayRestoreBounds = RestoreBounds;
            }
        }
    }

    private Rectangle GetSafeRestoreBounds()
    {
        var targetBounds = trayRestoreBounds;
        // Anything smaller than 300x200 counts as unusable. The first fallback is the form's
        // RestoreBounds, and the second is the current position with at least 1200x800.
        if (targetBounds.Width < 300 || targetBounds.Height < 200)
        {
            targetBounds = RestoreBounds;
        }

        if (targetBounds.Width < 300 || targetBounds.Height < 200)
        {
            targetBounds = new Rectangle(Left, Top, Math.Max(Width, 1200), Math.Max(Height, 800));
        }

        // The bounds are kept if they touch any screen's working area, even only partly.
        if (FormsScreen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(targetBounds)))
        {
            return targetBounds;
        }

        // Otherwise the window is centered on the primary working area and clamped to fit it. For
        // example, 1400x900 on a 1920x1040 area at (0,0) gives x=260, y=70. A width of 2500 is
        // clamped to 1920, which gives x=0.
        var workingArea = FormsScreen.PrimaryScreen.WorkingArea;
        var width = Math.Min(targetBounds.Width, workingArea.Width);
        var height = Math.Min(targetBounds.Height, workingArea.Height);
        var x = workingArea.Left + Math.Max((workingArea.Width - width) / 2, 0);
        var y = workingArea.Top + Math.Max((workingArea.Height - height) / 2, 0);

        return new Rectangle(x, y, width, height);
    }

    private void TrayStatusTimer_Tick(object sender, EventArgs e)
    {
        // The timer stops itself after a restore, so RestoreFromTray does not have to be the only
        // place that stops it.
        if (!isHiddenToTray)
        {
            trayStatusTimer.Stop();
            return;
        }

        UpdateTrayStatusText();
    }

    private void UpdateTrayStatusText()
    {
        var executingCount = GetExecutingCampaignCount();
        if (executingCount > 0)
        {
            // For example, a count of 2 gives "Virtual Mailer - 2 campaigns executing". A count of
            // 0 shows just the plain name.
            var suffix = executingCount == 1 ? "campaign executing" : "campaigns executing";
            notifyIconTray.Text = $"Virtual Mailer - {executingCount} {suffix}";
        }
        else
        {
            notifyIconTray.Text = "Virtual Mailer";
        }
    }

    private string GetTrayBalloonTipText()
    {
        var executingCount = GetExecutingCampaignCount();
        if (executingCount > 0)
        {
            // A count of 1 gives the singular "campaign is", and larger counts give "campaigns
            // are".
            var suffix = executingCount == 1 ? "campaign is" : "campaigns are";
            return $"Virtual Mailer is still running. {executingCount} {suffix} still executing. Use the tray icon to restore the program.";
        }

        return "Virtual Mailer is still running. Use the tray icon to restore the program.";
    }

    private int GetExecutingCampaignCount()
    {
        try
        {
            // Only campaign editors owned by this window are counted, and only those that are not
            // disposed and report an execution in progress.
            return OwnedForms
                .OfType<frmCampaignEditor>()
                .Count(form => !form.IsDisposed && form.IsExecuteInProgress);
        }
        catch (Exception error)
        {
            Logging.ErrLogger(error, $"{nameof(frmMain)}.{nameof(GetExecutingCampaignCount)}");
            // If counting fails, the error is logged and the count is 0, so the tray text and
            // balloon fall back to the plain wording.
            return 0;
        }
    }

    /// <summary>
    ///     Generic method for setting all ScreenTips
    /// </summary>
    private void SetScreenTips()
    {
        // mail accounts tile
        var screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Mail Accounts";
        screenTip.MainTextLabel.Text = "Setup and manage email accounts (SMTP/IMAP) used for sending campaigns.";
        tileMailAccounts.ScreenTip = screenTip;

        // campaign tile
        screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Campaigns";
        screenTip.MainTextLabel.Text = "Create and manage your email campaigns, including design, scheduling, and sending.";
        tileCampaigns.ScreenTip = screenTip;

        // templates tile
        screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Templates";
        screenTip.MainTextLabel.Text = "Manage reusable email design templates for consistent branding across campaigns.";
        tileTemplates.ScreenTip = screenTip;

        // mailing lists tile
        screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Mailing Lists";
        screenTip.MainTextLabel.Text = "Organize your contacts into segmented lists for targeted email delivery.";
        tileMailLists.ScreenTip = screenTip;

        // contacts tile
        screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Contacts";
        screenTip.MainTextLabel.Text = "Maintain a central list of all individual contacts and their information.";
        tileContacts.ScreenTip = screenTip;

        // reports tile
        screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Reports";
        screenTip.MainTextLabel.Text = "View detailed analytics, performance charts, and delivery logs for your sent campaigns.";
        tileReports.ScreenTip = screenTip;

        // settings tile
        screenTip = TelerikWinHelper.GetGenericScreenTip();
        screenTip.CaptionLabel.Text = "Settings";
        screenTip.MainTextLabel.Text = "Configure application preferences, security settings, and system defaults.";
        tileSettings.ScreenTip = screenTip;
    }
}
