/*
 * Provides the settings screen, which is embedded in another window rather than shown on its own.
 * A left-hand list mirrors the page view's pages and drives which page is shown. The Load handler
 * fills the news feed, log file list, database status line, license status and the theme,
 * alignment and tray controls from Properties.Settings. Change handlers write each edit back to
 * the settings and save it at once. Handlers are detached while controls are filled in code, so
 * setting initial values does not save anything or trigger a license check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using VirtualMailer.Models;
using VirtualMailer.Services;

namespace VirtualMailer
{
    /// <summary>
    /// Every setting edit goes straight to Properties.Settings.Default. There is no OK or Cancel
    /// step, so nothing can be undone by closing the form.
    /// </summary>
    public class FrmSettings : RadForm
    {
        private System.ComponentModel.IContainer components;
        private RadPageView pageView;
        private RadPageViewPage pageGeneral;
        private RadPageViewPage pageLicensing;
        private RadLabel lblLicenseStatus;
        private RadLabel lblPaste;
        private RadTextBox txtLicenseKey;
        private RadButton btnActivateLicense;
        private RadLabel lblEarlyAccessExpiry;
        private RadPanel panelTopSub;
        private RadLabel lblTheme;
        private RadDropDownList ddlTheme;
        private RadLabel lblAlignment;
        private RadDropDownList ddlAlignment;
        private RadCheckBox chkMinimizeToTray;
        private RadButton btnShoutAbout;
        private RadListControl rgvLogFiles;
        private RadLabel lblLogFiles;
        private TableLayoutPanel tableLayoutPanel1;
        private RadListControl rlvSettingsNav;
        /// <summary>
        /// Shows the rendered news feed HTML. It is hidden when fetching or rendering the feed
        /// fails.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 newsWebView;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panelLicense;
        private RadButton btnSupport;
        private RadButton btnDocumentation;
        private RadStatusStrip radStatusStrip;
        private RadLabelElement radLabelDBLocation;
        private RadButton btnUpgradeButton;

        public FrmSettings()
        {
            // A form with TopLevel false can be added to another control's Controls collection,
            // which is how this form is hosted.
            TopLevel = false;
            Text = "";
            InitializeComponent();
            // Must run after InitializeComponent, because the panels and their child controls have
            // to exist before the font is applied through them.
            TelerikThemeHelper.ApplyStandardFontRecursive(panelTopSub);
            TelerikThemeHelper.ApplyStandardFontRecursive(panelLicense);
            TelerikThemeHelper.ApplyStandardFontRecursive(pageGeneral);

            ((RadPageViewStripElement)pageView.GetChildAt(0)).StripButtons = StripViewButtons.All;
            // Collapses the first child of the page view's strip element. Page switching is then
            // driven by rlvSettingsNav through RgvSettingsNav_SelectedIndexChanged.
            pageView.GetChildAt(0).GetChildAt(0).Visibility = ElementVisibility.Collapsed;

            // Configure Navigation List
            rlvSettingsNav.ItemHeight = 36;
            // Applies AppTheme.TileFont to each visual item as the list formats it.
            rlvSettingsNav.VisualItemFormatting += RgvSettingsNav_VisualItemFormatting;
            // Must come before the selection below, so the list has items and the selection
            // handler is already attached.
            LoadNavigationList();

            TelerikThemeHelper.StyleStatusBar(radStatusStrip);
            // Selecting index 0 raises SelectedIndexChanged, which shows the first page in
            // pageView.Pages; the designer adds the Licensing & News page first. An empty list is
            // left with no selection.
            if (rlvSettingsNav.Items.Count > 0)
            {
                rlvSettingsNav.SelectedIndex = 0;
            }

            // Log File Popout on Double Click
            rgvLogFiles.DoubleClick += RgvLogFiles_DoubleClick;
        }

        private void RgvSettingsNav_VisualItemFormatting(object sender, VisualItemFormattingEventArgs e)
        {
            e.VisualItem.Font = AppTheme.TileFont;
        }

        private void LoadNavigationList()
        {
            // Clearing first keeps repeated calls from adding duplicate entries.
            rlvSettingsNav.Items.Clear();

            foreach (RadPageViewPage page in pageView.Pages)
            {
                // The page object itself is stored as the item's Value, and the selection handler
                // casts it back to switch pages.
                var item = new RadListDataItem(page.Text, page);
                rlvSettingsNav.Items.Add(item);
            }

            // Removing before adding leaves exactly one subscription, however many times this
            // method runs.
            rlvSettingsNav.SelectedIndexChanged -= RgvSettingsNav_SelectedIndexChanged;
            rlvSettingsNav.SelectedIndexChanged += RgvSettingsNav_SelectedIndexChanged;
        }

        private void RgvSettingsNav_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (rlvSettingsNav.SelectedItem != null && rlvSettingsNav.SelectedItem.Value is RadPageViewPage page)
            {
                pageView.SelectedPage = page;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Reloads the log list each time the form becomes visible, so new log files appear.
            // The dispose checks skip the reload during teardown.
            if (this.Visible && !this.Disposing && !this.IsDisposed)
            {
                LoadLogFiles();
            }
        }

        private void UpdateLicenseStatusDisplay()
        {
            var license = LicenseManager.CurrentLicense;
            string statusText = LicenseManager.GetLicenseStatus();

            // Reset early access info
            lblEarlyAccessExpiry.Visible = false;

            // The expiry line shows only for a Professional license whose expiration is not
            // perpetual and is still in the future, compared in UTC. It uses the full month name,
            // the day without a leading zero and a four-digit year.
            if (license != null && license.Type == LicenseType.Professional && !LicenseManager.IsPerpetualExpiration(license.Expiration) && license.Expiration > DateTime.UtcNow)
            {
                lblEarlyAccessExpiry.Text = $"Professional Trial Expires: {license.Expiration:MMMM d, yyyy}";
                lblEarlyAccessExpiry.Visible = true;
            }

            lblLicenseStatus.Text = statusText;
        }

        private void BtnActivateLicense_Click(object sender, EventArgs e)
        {
            try
            {
                // Verify runs before SaveLicenseString, so a key that makes Verify throw is never
                // saved. The error message is shown instead. The trimmed text is what gets stored.
                var license = LicenseManager.Verify(txtLicenseKey.Text.Trim());
                LicenseManager.SaveLicenseString(txtLicenseKey.Text.Trim());

                MessageBoxHelper.Show($"Successfully activated {license.Type} License for {license.Name}!",
                    "Activation Success", MessageBoxButtons.OK, RadMessageIcon.Info);

                // Only on success is the box cleared and the status refreshed. On failure the
                // typed key stays so it can be corrected.
                txtLicenseKey.Text = "";
                UpdateLicenseStatusDisplay();

                MessageBoxHelper.Show("Please restart Virtual Mailer to fully apply all features.",
                    "Restart Required", MessageBoxButtons.OK, RadMessageIcon.Info);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Show($"Failed to activate license:\n{ex.Message}",
                    "Activation Failed", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
        private void btnUpgradeButton_Click(object sender, EventArgs e)
        {
            Common.OpenWebLink("https://www.product-site.example/pricing/");
        }
        private void RgvLogFiles_DoubleClick(object sender, EventArgs e)
        {
            // The item text is a bare file name, as added by LoadLogFiles, so it is joined to
            // Logging.LogFilePath to get the full path.
            if (rgvLogFiles.SelectedItems.Count > 0 && rgvLogFiles.Items.Count > 0)
            {
                string path = rgvLogFiles.SelectedItem.Text;
                System.Diagnostics.Process.Start(System.IO.Path.Combine(Logging.LogFilePath, path));
            }
        }

        /// <summary>
        /// The form may be closed while the fetch is pending, so ObjectDisposedException is
        /// ignored. Other failures are logged, and the empty feed view is hidden: a WebView2 that
        /// never started cannot paint under Mono, which has no user32 BeginPaint.
        /// </summary>
        private async Task FetchNewsFeedAsync()
        {
            try
            {
                // Fetches the feed, renders it to HTML, then loads that HTML into newsWebView. A
                // failure at any step lands in the catch blocks below.
                var feedData = await NewsFeedService.FetchLatestAsync();
                var htmlContent = NewsFeedHtmlRenderer.Render(feedData);
                await NewsFeedWebViewHelper.NavigateToHtmlAsync(newsWebView, "SettingsFeed", htmlContent);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "Failed to load news feed.");
                newsWebView.Visible = false;
            }
        }
        /// <summary>
        /// The news feed fetch is started without being awaited, so the remaining setup runs
        /// without waiting for the network. FetchNewsFeedAsync handles its own exceptions.
        /// </summary>
        private async void FrmSettings_Load(object sender, EventArgs e)
        {
            // General Settings
            FetchNewsFeedAsync();
            LoadLogFiles();
            UpdateDatabaseLocationStatus();
            UpdateLicenseStatusDisplay();
            // The tray checkbox state set here is set again at the end of this method, after the
            // checkbox is loaded from the saved setting. That later call decides the final state.
            ApplyLicenseState();

            // 1. Theme Dropdown
            ddlTheme.Items.Clear();
            // DropDownList style limits the choice to the listed items, so no free text can reach
            // the handler.
            ddlTheme.DropDownStyle = RadDropDownStyle.DropDownList;

            foreach (ThemeType theme in Enum.GetValues(typeof(ThemeType)))
            {
                // The display text is the enum name and the Value is the enum itself, so
                // FindItemExact below can look items up by name.
                ddlTheme.Items.Add(new RadListDataItem(theme.ToString(), theme));
            }

            // An empty or unknown saved theme string falls back to Dark. This only sets
            // AppTheme.CurrentTheme; ApplyTheme is not called here.
            if (Enum.TryParse(Properties.Settings.Default.Theme, out ThemeType activeTheme))
            {
                AppTheme.CurrentTheme = activeTheme;
            }
            else
            {
                AppTheme.CurrentTheme = ThemeType.Dark;
            }

            // The selection is made before the handler is attached below, so on first load it does
            // not re-apply or re-save the theme.
            var themeDataItem = ddlTheme.FindItemExact(AppTheme.CurrentTheme.ToString(), false);
            if (themeDataItem != null)
            {
                themeDataItem.Selected = true;
            }
            else if (ddlTheme.Items.Count > 0)
            {
                ddlTheme.SelectedIndex = 0;
            }
            ddlTheme.SelectedIndexChanged -= ddlTheme_SelectedIndexChanged;
            ddlTheme.SelectedIndexChanged += ddlTheme_SelectedIndexChanged;

            // The theme can be changed only in the development environment. Elsewhere the list
            // still shows the current theme but is disabled.
            if (!Common.IsDevelopmentEnvironment)
            {
                ddlTheme.Enabled = false;
            }
            // 2. Alignment Dropdown
            ddlAlignment.Items.Clear();
            ddlAlignment.DropDownStyle = RadDropDownStyle.DropDownList;
            // The display texts match the enum names, so savedAlignment.ToString() finds its item.
            ddlAlignment.Items.Add(new RadListDataItem("Left", HorizontalAlignment.Left));
            ddlAlignment.Items.Add(new RadListDataItem("Center", HorizontalAlignment.Center));
            ddlAlignment.Items.Add(new RadListDataItem("Right", HorizontalAlignment.Right));

            string savedAlignmentStr = Properties.Settings.Default.PanoramaAlignment;
            // An empty setting keeps Center. A non-empty string that fails to parse sets
            // savedAlignment to default(HorizontalAlignment), which is Left. A numeric string such
            // as "5" parses to an undefined value whose name is "5", matches no item, and so falls
            // to the Center branch.
            HorizontalAlignment savedAlignment = HorizontalAlignment.Center;
            if (!string.IsNullOrEmpty(savedAlignmentStr))
            {
                Enum.TryParse(savedAlignmentStr, out savedAlignment);
            }

            var alignmentDataItem = ddlAlignment.FindItemExact(savedAlignment.ToString(), false);
            if (alignmentDataItem != null)
            {
                alignmentDataItem.Selected = true;
            }
            else
            {
                var centerItem = ddlAlignment.FindItemExact("Center", false);
                if (centerItem != null) centerItem.Selected = true;
            }
            ddlAlignment.SelectedIndexChanged -= ddlAlignment_SelectedIndexChanged;
            ddlAlignment.SelectedIndexChanged += ddlAlignment_SelectedIndexChanged;

            // 3. Minimize to Tray Checkbox
            chkMinimizeToTray.ToggleStateChanged -= chkMinimizeToTray_ToggleStateChanged;
            var isTrayEnabled = Properties.Settings.Default.MinimizeToTrayEnabled;
            chkMinimizeToTray.Checked = isTrayEnabled;
            chkMinimizeToTray.ToggleStateChanged += chkMinimizeToTray_ToggleStateChanged;

            ApplyMinimizeToTrayLicenseState();
        }
        private void UpdateDatabaseLocationStatus()
        {
            // The status text is "path - provider". For SQL Server it reads "SQL Server - SQL
            // Server".
            var currentDbPath = GetCurrentDatabasePath();
            var currentDbProvider = DbFactory.IsSQLite ? "SQLite" : "SQL Server";
            var dbDetails = $"{currentDbPath} - {currentDbProvider}";

            // The details are HTML-encoded because the label renders markup; for example, a path
            // containing "A&B" becomes "A&amp;B".
            string htmlUpdate = @"<html><span style=""font-family: Segoe UI; font-size: 10pt; color: white;"">&nbsp;<b>Database:</b> {{ DB Location }}</span></html>".Replace("{{ DB Location }}", System.Web.HttpUtility.HtmlEncode(dbDetails));

            radLabelDBLocation.Text = htmlUpdate;
        }

        private static string GetCurrentDatabasePath()
        {
            if (DbFactory.IsSQLite)
            {
                // A custom SQLite path is used only when the license policy allows more than one
                // database and a non-blank path is set. Otherwise the fixed file under the user's
                // LocalApplicationData folder is shown.
                if (LicenseManager.CurrentPolicy.MaxDatabases > 1 &&
                    !string.IsNullOrWhiteSpace(DbFactory.CustomDatabasePath))
                {
                    return DbFactory.CustomDatabasePath;
                }

                return Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "ZenvaNoSoftware",
                        "VirtualMailer"),
                    "ZenvaNoMailer.db");
            }

            return "SQL Server";
        }
        private void ApplyLicenseState()
        {
            ApplyMinimizeToTrayLicenseState();
        }
        private void ApplyMinimizeToTrayLicenseState()
        {
            // When the tray option is not allowed, the checkbox is disabled and unchecked. The
            // saved setting is left as it is, so it takes effect again once the license allows it.
            var canUseTray = LicenseEnforcer.CanUseMinimizeToTray(null);
            chkMinimizeToTray.ToggleStateChanged -= chkMinimizeToTray_ToggleStateChanged;
            chkMinimizeToTray.Enabled = canUseTray;
            chkMinimizeToTray.Checked = canUseTray && Properties.Settings.Default.MinimizeToTrayEnabled;
            chkMinimizeToTray.ToggleStateChanged += chkMinimizeToTray_ToggleStateChanged;
        }
        private void LoadLogFiles()
        {
            // Remembers the selected file name so it can be selected again after the list is
            // rebuilt. If the log directory is missing, the list stays empty.
            var selected = rgvLogFiles.SelectedItem?.Text;
            rgvLogFiles.Items.Clear();
            var dir = new DirectoryInfo(Logging.LogFilePath);
            if (!dir.Exists)
                return;
            // Only .log files directly in the log folder are listed, newest LastWriteTime first.
            var files = dir.GetFiles("*.log", SearchOption.TopDirectoryOnly);
            var ordered = files.OrderByDescending(f => f.LastWriteTime);
            foreach (var file in ordered)
            {
                rgvLogFiles.Items.Add(file.Name);
            }
            // The previous selection is restored only if a file with the same name is still
            // listed.
            if (!string.IsNullOrWhiteSpace(selected))
            {
                var item = rgvLogFiles.FindItemExact(selected, false);
                if (item != null)
                {
                    item.Selected = true;
                }
            }
        }
        private void ddlAlignment_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (ddlAlignment.SelectedItem != null)
            {
                object val = ddlAlignment.SelectedItem.Value;
                if (val is HorizontalAlignment align)
                {
                    // Stored as the enum name, which FrmSettings_Load parses back.
                    Properties.Settings.Default.PanoramaAlignment = align.ToString();
                    Properties.Settings.Default.Save();

                    if (Program.MainForm != null)
                    {
                        // With no main form, the alignment is still saved and takes effect
                        // wherever the setting is next read.
                        Program.MainForm.ApplyPanoramaAlignment();
                    }
                }
            }
        }

        private void ddlTheme_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (ddlTheme.SelectedItem != null)
            {
                object val = ddlTheme.SelectedItem.Value;
                if (val is ThemeType themeType)
                {
                    // Apply the theme globally
                    AppTheme.ApplyTheme(themeType);

                    // Persist selection to user settings
                    Properties.Settings.Default.Theme = themeType.ToString();
                    Properties.Settings.Default.Save();
                    Properties.Settings.Default.Save();
                }
            }
        }

        private void btnShowAbout_Click(object sender, EventArgs e)
        {
            // The using block disposes the About dialog after the modal ShowDialog returns.
            using (var splash = new frmSplash(isAbout: true))
            {
                splash.StartPosition = FormStartPosition.CenterParent;
                splash.ShowDialog(this);
            }
        }

        private void btnDocumentation_Click(object sender, EventArgs e)
        {
            Common.OpenWebLink("https://www.product-site.example/support/documentation/");
        }

        private void btnSupport_Click(object sender, EventArgs e)
        {
            Common.OpenWebLink("https://www.product-site.example/support/");
        }

        private void chkMinimizeToTray_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            // When the option is not allowed, the box is forced off with the handler detached so
            // this method is not re-entered. The setting is not saved.
            if (!LicenseEnforcer.CanUseMinimizeToTray(this))
            {
                chkMinimizeToTray.ToggleStateChanged -= chkMinimizeToTray_ToggleStateChanged;
                chkMinimizeToTray.Checked = false;
                chkMinimizeToTray.ToggleStateChanged += chkMinimizeToTray_ToggleStateChanged;
                return;
            }

            // The value is read from the checkbox's ToggleState, not from the event arguments.
            bool isEnabled = chkMinimizeToTray.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;

            Properties.Settings.Default.MinimizeToTrayEnabled = isEnabled;
            Properties.Settings.Default.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a 50-pixel top panel, a bottom status strip, and a two-column table.
        /// The table holds a 260-pixel navigation list and the page view, which fills the rest. The
        /// order of pages in pageView.Controls sets the order of the navigation list.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rlvSettingsNav = new Telerik.WinControls.UI.RadListControl();
            this.pageView = new Telerik.WinControls.UI.RadPageView();
            this.pageLicensing = new Telerik.WinControls.UI.RadPageViewPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelLicense = new System.Windows.Forms.Panel();
            this.lblLicenseStatus = new Telerik.WinControls.UI.RadLabel();
            this.lblEarlyAccessExpiry = new Telerik.WinControls.UI.RadLabel();
            this.btnUpgradeButton = new Telerik.WinControls.UI.RadButton();
            this.btnActivateLicense = new Telerik.WinControls.UI.RadButton();
            this.lblPaste = new Telerik.WinControls.UI.RadLabel();
            this.txtLicenseKey = new Telerik.WinControls.UI.RadTextBox();
            this.newsWebView = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.pageGeneral = new Telerik.WinControls.UI.RadPageViewPage();
            this.lblTheme = new Telerik.WinControls.UI.RadLabel();
            this.ddlTheme = new Telerik.WinControls.UI.RadDropDownList();
            this.lblAlignment = new Telerik.WinControls.UI.RadLabel();
            this.ddlAlignment = new Telerik.WinControls.UI.RadDropDownList();
            this.chkMinimizeToTray = new Telerik.WinControls.UI.RadCheckBox();
            this.lblLogFiles = new Telerik.WinControls.UI.RadLabel();
            this.rgvLogFiles = new Telerik.WinControls.UI.RadListControl();
            this.btnSupport = new Telerik.WinControls.UI.RadButton();
            this.btnDocumentation = new Telerik.WinControls.UI.RadButton();
            this.btnShoutAbout = new Telerik.WinControls.UI.RadButton();
            this.panelTopSub = new Telerik.WinControls.UI.RadPanel();
            this.radStatusStrip = new Telerik.WinControls.UI.RadStatusStrip();
            this.radLabelDBLocation = new Telerik.WinControls.UI.RadLabelElement();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rlvSettingsNav)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageView)).BeginInit();
            this.pageView.SuspendLayout();
            this.pageLicensing.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelLicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblLicenseStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblEarlyAccessExpiry)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUpgradeButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnActivateLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPaste)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicenseKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newsWebView)).BeginInit();
            this.pageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblTheme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlTheme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAlignment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlAlignment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMinimizeToTray)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLogFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLogFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSupport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDocumentation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnShoutAbout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radStatusStrip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 260F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.rlvSettingsNav, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pageView, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 50);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1459, 759);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // rlvSettingsNav
            // 
            this.rlvSettingsNav.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlvSettingsNav.Location = new System.Drawing.Point(3, 3);
            this.rlvSettingsNav.Name = "rlvSettingsNav";
            this.rlvSettingsNav.Size = new System.Drawing.Size(254, 753);
            this.rlvSettingsNav.TabIndex = 0;
            // 
            // pageView
            // 
            this.pageView.Controls.Add(this.pageLicensing);
            this.pageView.Controls.Add(this.pageGeneral);
            this.pageView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageView.Location = new System.Drawing.Point(263, 3);
            this.pageView.Name = "pageView";
            this.pageView.SelectedPage = this.pageLicensing;
            this.pageView.Size = new System.Drawing.Size(1193, 753);
            this.pageView.TabIndex = 14;
            // 
            // pageLicensing
            // 
            this.pageLicensing.Controls.Add(this.tableLayoutPanel2);
            this.pageLicensing.Location = new System.Drawing.Point(10, 45);
            this.pageLicensing.Name = "pageLicensing";
            this.pageLicensing.Size = new System.Drawing.Size(1172, 697);
            this.pageLicensing.Text = "Licensing & News";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panelLicense, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.newsWebView, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1172, 697);
            this.tableLayoutPanel2.TabIndex = 11;
            // 
            // panelLicense
            // 
            this.panelLicense.Controls.Add(this.lblLicenseStatus);
            this.panelLicense.Controls.Add(this.lblEarlyAccessExpiry);
            this.panelLicense.Controls.Add(this.btnUpgradeButton);
            this.panelLicense.Controls.Add(this.btnActivateLicense);
            this.panelLicense.Controls.Add(this.lblPaste);
            this.panelLicense.Controls.Add(this.txtLicenseKey);
            this.panelLicense.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLicense.Location = new System.Drawing.Point(3, 3);
            this.panelLicense.Name = "panelLicense";
            this.panelLicense.Size = new System.Drawing.Size(594, 691);
            this.panelLicense.TabIndex = 12;
            // 
            // lblLicenseStatus
            // 
            this.lblLicenseStatus.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicenseStatus.Location = new System.Drawing.Point(18, 30);
            this.lblLicenseStatus.Name = "lblLicenseStatus";
            this.lblLicenseStatus.Size = new System.Drawing.Size(77, 37);
            this.lblLicenseStatus.TabIndex = 0;
            this.lblLicenseStatus.Text = "Status";
            // 
            // lblEarlyAccessExpiry
            // 
            this.lblEarlyAccessExpiry.Location = new System.Drawing.Point(18, 75);
            this.lblEarlyAccessExpiry.Name = "lblEarlyAccessExpiry";
            this.lblEarlyAccessExpiry.Size = new System.Drawing.Size(196, 26);
            this.lblEarlyAccessExpiry.TabIndex = 4;
            this.lblEarlyAccessExpiry.Text = "Professional Trial Expires:";
            this.lblEarlyAccessExpiry.Visible = false;
            // 
            // btnUpgradeButton
            // 
            this.btnUpgradeButton.Location = new System.Drawing.Point(386, 222);
            this.btnUpgradeButton.Name = "btnUpgradeButton";
            this.btnUpgradeButton.Size = new System.Drawing.Size(160, 37);
            this.btnUpgradeButton.TabIndex = 2;
            this.btnUpgradeButton.Text = "Upgrade To Pro";
            this.btnUpgradeButton.Click += new System.EventHandler(this.btnUpgradeButton_Click);
            // 
            // btnActivateLicense
            // 
            this.btnActivateLicense.Location = new System.Drawing.Point(18, 222);
            this.btnActivateLicense.Name = "btnActivateLicense";
            this.btnActivateLicense.Size = new System.Drawing.Size(160, 37);
            this.btnActivateLicense.TabIndex = 2;
            this.btnActivateLicense.Text = "Activate License";
            this.btnActivateLicense.Click += new System.EventHandler(this.BtnActivateLicense_Click);
            // 
            // lblPaste
            // 
            this.lblPaste.Location = new System.Drawing.Point(18, 120);
            this.lblPaste.Name = "lblPaste";
            this.lblPaste.Size = new System.Drawing.Size(143, 26);
            this.lblPaste.TabIndex = 1;
            this.lblPaste.Text = "Paste License Key:";
            // 
            // txtLicenseKey
            // 
            this.txtLicenseKey.AutoSize = false;
            this.txtLicenseKey.Location = new System.Drawing.Point(18, 150);
            this.txtLicenseKey.Multiline = true;
            this.txtLicenseKey.Name = "txtLicenseKey";
            this.txtLicenseKey.Size = new System.Drawing.Size(528, 58);
            this.txtLicenseKey.TabIndex = 0;
            // 
            // newsWebView
            // 
            this.newsWebView.AllowExternalDrop = true;
            this.newsWebView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.newsWebView.CreationProperties = null;
            this.newsWebView.DefaultBackgroundColor = System.Drawing.Color.White;
            this.newsWebView.Location = new System.Drawing.Point(603, 3);
            this.newsWebView.Name = "newsWebView";
            this.newsWebView.Size = new System.Drawing.Size(566, 691);
            this.newsWebView.TabIndex = 10;
            this.newsWebView.ZoomFactor = 1D;
            // 
            // pageGeneral
            // 
            this.pageGeneral.Controls.Add(this.lblTheme);
            this.pageGeneral.Controls.Add(this.ddlTheme);
            this.pageGeneral.Controls.Add(this.lblAlignment);
            this.pageGeneral.Controls.Add(this.ddlAlignment);
            this.pageGeneral.Controls.Add(this.chkMinimizeToTray);
            this.pageGeneral.Controls.Add(this.lblLogFiles);
            this.pageGeneral.Controls.Add(this.rgvLogFiles);
            this.pageGeneral.Controls.Add(this.btnSupport);
            this.pageGeneral.Controls.Add(this.btnDocumentation);
            this.pageGeneral.Controls.Add(this.btnShoutAbout);
            this.pageGeneral.Location = new System.Drawing.Point(10, 45);
            this.pageGeneral.Name = "pageGeneral";
            this.pageGeneral.Size = new System.Drawing.Size(1172, 697);
            this.pageGeneral.Text = "General Settings";
            // 
            // lblTheme
            // 
            this.lblTheme.Location = new System.Drawing.Point(20, 32);
            this.lblTheme.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lblTheme.Name = "lblTheme";
            this.lblTheme.Size = new System.Drawing.Size(63, 26);
            this.lblTheme.TabIndex = 8;
            this.lblTheme.Text = "Theme:";
            // 
            // ddlTheme
            // 
            this.ddlTheme.Location = new System.Drawing.Point(162, 32);
            this.ddlTheme.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ddlTheme.Name = "ddlTheme";
            this.ddlTheme.Size = new System.Drawing.Size(185, 27);
            this.ddlTheme.TabIndex = 1;
            this.ddlTheme.Text = "ddlTheme";
            // 
            // lblAlignment
            // 
            this.lblAlignment.Location = new System.Drawing.Point(20, 78);
            this.lblAlignment.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lblAlignment.Name = "lblAlignment";
            this.lblAlignment.Size = new System.Drawing.Size(113, 26);
            this.lblAlignment.TabIndex = 11;
            this.lblAlignment.Text = "Toolbar Align:";
            // 
            // ddlAlignment
            // 
            this.ddlAlignment.Location = new System.Drawing.Point(162, 78);
            this.ddlAlignment.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ddlAlignment.Name = "ddlAlignment";
            this.ddlAlignment.Size = new System.Drawing.Size(185, 27);
            this.ddlAlignment.TabIndex = 2;
            this.ddlAlignment.Text = "ddlAlignment";
            // 
            // chkMinimizeToTray
            // 
            this.chkMinimizeToTray.Location = new System.Drawing.Point(20, 148);
            this.chkMinimizeToTray.Name = "chkMinimizeToTray";
            this.chkMinimizeToTray.Size = new System.Drawing.Size(376, 26);
            this.chkMinimizeToTray.TabIndex = 3;
            this.chkMinimizeToTray.Text = "Minimize program to system tray (Professional)";
            // 
            // lblLogFiles
            // 
            this.lblLogFiles.Location = new System.Drawing.Point(20, 201);
            this.lblLogFiles.Name = "lblLogFiles";
            this.lblLogFiles.Size = new System.Drawing.Size(77, 26);
            this.lblLogFiles.TabIndex = 11;
            this.lblLogFiles.Text = "Log Files:";
            // 
            // rgvLogFiles
            // 
            this.rgvLogFiles.Location = new System.Drawing.Point(37, 229);
            this.rgvLogFiles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rgvLogFiles.Name = "rgvLogFiles";
            this.rgvLogFiles.Size = new System.Drawing.Size(310, 314);
            this.rgvLogFiles.TabIndex = 4;
            // 
            // btnSupport
            // 
            this.btnSupport.Location = new System.Drawing.Point(413, 94);
            this.btnSupport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(160, 37);
            this.btnSupport.TabIndex = 6;
            this.btnSupport.Text = "Support";
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // btnDocumentation
            // 
            this.btnDocumentation.Location = new System.Drawing.Point(413, 32);
            this.btnDocumentation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnDocumentation.Name = "btnDocumentation";
            this.btnDocumentation.Size = new System.Drawing.Size(160, 37);
            this.btnDocumentation.TabIndex = 5;
            this.btnDocumentation.Text = "Documentation";
            this.btnDocumentation.Click += new System.EventHandler(this.btnDocumentation_Click);
            // 
            // btnShoutAbout
            // 
            this.btnShoutAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShoutAbout.Location = new System.Drawing.Point(981, 32);
            this.btnShoutAbout.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnShoutAbout.Name = "btnShoutAbout";
            this.btnShoutAbout.Size = new System.Drawing.Size(160, 37);
            this.btnShoutAbout.TabIndex = 7;
            this.btnShoutAbout.Text = "About";
            this.btnShoutAbout.Click += new System.EventHandler(this.btnShowAbout_Click);
            // 
            // panelTopSub
            // 
            this.panelTopSub.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelTopSub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopSub.Location = new System.Drawing.Point(0, 0);
            this.panelTopSub.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTopSub.Name = "panelTopSub";
            this.panelTopSub.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.RootElement.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.Size = new System.Drawing.Size(1459, 50);
            this.panelTopSub.TabIndex = 7;
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTopSub.GetChildAt(0))).Text = "";
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTopSub.GetChildAt(0))).Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // radStatusStrip
            // 
            this.radStatusStrip.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radLabelDBLocation});
            this.radStatusStrip.Location = new System.Drawing.Point(0, 809);
            this.radStatusStrip.Name = "radStatusStrip";
            this.radStatusStrip.Size = new System.Drawing.Size(1459, 32);
            this.radStatusStrip.TabIndex = 16;
            this.radStatusStrip.Text = "radStatusStrip1";
            // 
            // radLabelDBLocation
            // 
            this.radLabelDBLocation.Name = "radLabelDBLocation";
            this.radStatusStrip.SetSpring(this.radLabelDBLocation, false);
            this.radLabelDBLocation.Text = "";
            this.radLabelDBLocation.TextWrap = true;
            this.radLabelDBLocation.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // FrmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1459, 841);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.radStatusStrip);
            this.Controls.Add(this.panelTopSub);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSettings";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "";
            this.Load += new System.EventHandler(this.FrmSettings_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rlvSettingsNav)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageView)).EndInit();
            this.pageView.ResumeLayout(false);
            this.pageLicensing.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panelLicense.ResumeLayout(false);
            this.panelLicense.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblLicenseStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblEarlyAccessExpiry)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUpgradeButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnActivateLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPaste)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLicenseKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newsWebView)).EndInit();
            this.pageGeneral.ResumeLayout(false);
            this.pageGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblTheme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlTheme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAlignment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlAlignment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMinimizeToTray)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLogFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLogFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSupport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDocumentation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnShoutAbout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radStatusStrip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
