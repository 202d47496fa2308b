/*
 * Hosts an HTML email editor in which a TinyMCE design page and a CodeMirror source page, each in
 * its own WebView2, plus a plain-text box, all read from and write to one cached HTML string. The
 * design page talks back with plain string messages such as "state:ready" and "content:…". The
 * source page sends JSON objects keyed by "type". Readiness flags set by each page's ready message
 * gate every push of content, theme or command, and anything that arrives earlier is queued and
 * flushed on ready. SetMode swaps which view is visible; when leaving Source with edits, it first
 * asks that page for its content and waits up to two seconds. A temporary preview can be loaded
 * into the design page and later restored without touching the cache.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System.IO;
using System.Web;
using System.ComponentModel;
using VirtualMailer.Classes;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Control = System.Windows.Forms.Control;

namespace VirtualMailer.Controls
{
    public class CampaignEmailEditor : UserControl
    {
        /// <summary>
        /// Counts as design time if any of three signals says so: the LicenseManager usage mode,
        /// the site's DesignMode or the control's own DesignMode. OnLoad and InitializeWebViewAsync
        /// use it to skip creating WebView2 in the designer.
        /// </summary>
        private bool IsInDesignMode
        {
            get
            {
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return true;
                if (this.Site != null && this.Site.DesignMode) return true;
                return this.DesignMode;
            }
        }
        private RadPanel pnlToolbar;
        private FlowLayoutPanel flow;
        private RadDropDownList ddlFont;
        private RadDropDownList ddlSize;
        private RadDropDownList ddlTokens;

        /// <summary>
        /// Starts as Design, so calling SetMode(Design) on a fresh control returns at once without
        /// pushing content.
        /// </summary>
        private EditorMode _currentMode = EditorMode.Design;
        /// <summary>
        /// Set once the design view's CoreWebView2 exists, which is before its page has sent
        /// "state:ready".
        /// </summary>
        private bool _isWebViewReady = false;
        /// <summary>
        /// Set only by the source page's "ready" message. Every post to the source view checks it
        /// first.
        /// </summary>
        private bool _isSourceViewReady = false;
        /// <summary>
        /// Set by the design page's "state:ready" message. It gates setContent, applyTheme, execCmd
        /// and setPreviewMode calls into that page.
        /// </summary>
        private bool _isEditorReady = false;
        /// <summary>True only while the Source HTML editor has DOM edits not yet pushed via setContent.</summary>
        private bool _sourceHasUserEdits = false;

        /// <summary>
        /// After we apply <c>setContent</c> from the design editor to source, CodeMirror may emit one
        /// <c>contentChanged</c> that must not set <see cref="_sourceHasUserEdits"/> (avoids pulling
        /// serialized design HTML back into design before the user switches modes).
        /// </summary>
        private bool _suppressNextSourceContentChanged;
        /// <summary>
        /// True when the design surface should mirror user edits. Distinct from <see cref="_isEditorReady"/>
        /// so we do not treat the placeholder document as real content until the post-ready push finishes.
        /// </summary>
        private bool _designReadyForUserEdits;
        /// <summary>After a theme message, wait for design ready before the queued stable-content push.</summary>
        private bool _awaitingStableDesignReadyAfterTheme;

        /// <summary>
        /// Injected as window.SHOW_MENUBAR. false.ToString() gives "False", which is lowered to
        /// "false" so the result is a valid JavaScript literal.
        /// </summary>
        private const bool SHOW_MENUBAR = false;

        // Sync primitives
        private TaskCompletionSource<string> _sourceCommitTcs;
        /// <summary>
        /// Theme name that arrived before the design page was ready. It is flushed by the
        /// "state:ready" branch of Webview_WebMessageReceived.
        /// </summary>
        private string _pendingTheme;
        /// <summary>
        /// Theme name that arrived before the source page was ready. It is flushed by that page's
        /// "ready" message.
        /// </summary>
        private string _pendingSourceTheme;
        /// <summary>
        /// Full path of editor.html. IsEditorDocumentUri compares navigations against it, so only
        /// that document loads freely in the design view.
        /// </summary>
        private string _editorDocumentPath;
        /// <summary>
        /// True between LoadPreviewHtml and RestoreFromPreview. It makes IsPreviewMode true even in
        /// Design mode and causes design "content:" messages to be dropped.
        /// </summary>
        private bool _isInPreview;
        /// <summary>
        /// Cached HTML saved by LoadPreviewHtml, pushed back by RestoreFromPreview and then
        /// cleared.
        /// </summary>
        private string _previewRestoreHtml;

        /// <summary>
        /// Only SetMode changes this value.
        /// </summary>
        public EditorMode CurrentMode => _currentMode;

        /// <summary>
        /// Design and Preview use the design WebView, Source uses the source WebView, and
        /// TextVersion shows only the plain-text box.
        /// </summary>
        public enum EditorMode
        {
            Design,
            Source,
            Preview,
            TextVersion
        }

        /// <summary>
        /// Raised on the UI thread through RaiseHtmlChanged for design edits, source edits and
        /// alt-text edits. The HtmlContent setter does not raise it.
        /// </summary>
        public event EventHandler HtmlChanged;

        // Backing field to store the last known good HTML
        private string _cachedHtmlContent = "";

        /// <summary>
        /// InitializeComponent must run first, because it creates the WebViews and txtAltText that
        /// the toolbar and the TextChanged hook rely on. WebView2 setup waits for OnLoad.
        /// </summary>
        public CampaignEmailEditor()
        {
            InitializeComponent();
            InitializeToolbar();
            // Edits to the plain-text version count as a change for HtmlChanged listeners.
            this.txtAltText.TextChanged += (s, e) => RaiseHtmlChanged();
        }

        /// <summary>
        /// Plain-text version of the email, held only in txtAltText and shown in TextVersion mode.
        /// </summary>
        public string AltText
        {
            get => txtAltText.Text;
            set => txtAltText.Text = value;
        }

        /// <summary>
        /// The HTML content of the editor.
        /// This is the SINGLE SOURCE OF TRUTH.
        /// It updates whenever ANY mode changes, so switching modes preserves edits.
        /// </summary>
        public string HtmlContent
        {
            // Returns the cache without querying either view, so source edits are only as fresh as
            // the last contentChanged or contentResponse message.
            get => _cachedHtmlContent;
            set
            {
                // The cache is updated even when neither view is ready. Each view's ready handler
                // later pushes the cached value.
                _cachedHtmlContent = value;

                // Push to Design
                if (_isEditorReady)
                {
                    // Marks design edits as not yet trusted until the page confirms with
                    // "state:setContentApplied", so its echo of this HTML is not taken as a user
                    // edit.
                    PushHtmlToDesignSurface(value);
                }

                // Push to Source
                if (_isSourceViewReady)
                {
                    // Same message shape the source page receives on ready and on entering Source
                    // mode.
                    var msg = new { type = "setContent", html = value, stable = false };
                    string json = JsonConvert.SerializeObject(msg);
                    // The readiness flag can be true only after CoreWebView2 existed, but the null
                    // check still guards the post.
                    if (webviewSource?.CoreWebView2 != null)
                        webviewSource.CoreWebView2.PostWebMessageAsString(json);
                }
            }
        }

        /// <summary>
        /// True in Preview mode and also while a temporary preview from LoadPreviewHtml is shown,
        /// whatever the mode is.
        /// </summary>
        public bool IsPreviewMode => _currentMode == EditorMode.Preview || _isInPreview;

        /// <summary>
        /// Runs as async void after the control loads. InitializeWebViewAsync catches its own
        /// errors, so this catch handles anything that escapes it.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipping setup in the designer leaves every readiness flag false, so all pushes and
            // scripts become no-ops.
            if (IsInDesignMode) return;
            try
            {
                await InitializeWebViewAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to initialize WebView2.\n" + ex.Message);
            }
        }

        /// <summary>
        /// HTML is escaped with JavaScriptStringEncode so that quotes, backslashes and newlines
        /// cannot end the single-quoted literal. When the page is not ready, nothing happens, and
        /// the cache is pushed later from "state:ready".
        /// </summary>
        private async Task UpdateWebViewContent(string html)
        {
            // Both checks are needed because CoreWebView2 exists before the page's script defines
            // setContent.
            if (webview.CoreWebView2 != null && _isEditorReady)
            {
                // Escape the string for JS
                var encoded = HttpUtility.JavaScriptStringEncode(html);
                await webview.CoreWebView2.ExecuteScriptAsync($"setContent('{encoded}');");
            }
        }

        /// <summary>
        /// Both views share one environment and one user data folder. The design view is set up and
        /// navigated first, then the source view.
        /// </summary>
        private async Task InitializeWebViewAsync()
        {
            try
            {
                if (IsInDesignMode) return;
                // The views are created in InitializeComponent. If either is missing, setup stops
                // with no error shown.
                if (webview == null || webviewSource == null) return;

                // Stores WebView2 profile data in a fixed subfolder of the user's
                // LocalApplicationData.
                string userDataFolder = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        @"MisaTro\VirtualMailer",
                        "WebView2"
                    );

                // Explicitly create shared environment
                var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder);

                // ---------------------------
                // Design WebView
                // ---------------------------
                await webview.EnsureCoreWebView2Async(env);

                // Handlers can only be attached after EnsureCoreWebView2Async, because
                // CoreWebView2 is null before that.
                if (webview.CoreWebView2 != null)
                {
                    webview.WebMessageReceived += Webview_WebMessageReceived;
                    webview.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                    webview.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;

                    // Setting this flag does not allow content pushes. Those wait for
                    // _isEditorReady.
                    _isWebViewReady = true;
                    // HtmlContent push now happens inside Webview_WebMessageReceived "state:ready" handler
                    // to ensure JS is fully loaded before we send content.
                }
                // The script runs before the page's own scripts on every document created, so
                // editor.html can read SHOW_MENUBAR while it loads.
                if (webview.CoreWebView2 != null)
                {
                    await webview.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync($"window.SHOW_MENUBAR = {SHOW_MENUBAR.ToString().ToLower()};");
                }

                // This static event would keep the control reachable, so it is unsubscribed in the
                // Disposed handler below.
                ThemeResolutionService.ApplicationThemeChanged += ThemeResolutionService_ApplicationThemeChanged;

                // Handle unsubscribe on disposed
                this.Disposed += (s, ev) =>
                {
                    // Removes the same handler added above, so theme changes after disposal do not
                    // reach this control.
                    ThemeResolutionService.ApplicationThemeChanged -= ThemeResolutionService_ApplicationThemeChanged;
                };

                // Init Theme
                SetTheme(ThemeResolutionService.ApplicationThemeName);

                // The design page is resolved relative to the executable's folder:
                // Resources\TinyMCE\editor.html.
                string htmlPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Resources", "TinyMCE", "editor.html");
                // Normalized with GetFullPath so that the comparison in IsEditorDocumentUri
                // matches the path that WebView2 reports.
                _editorDocumentPath = Path.GetFullPath(htmlPath);

                // NavigationStarting is already attached, so this first navigation goes through
                // IsEditorDocumentUri and is allowed.
                webview.Source = new Uri(htmlPath);

                // ---------------------------
                // Source WebView
                // ---------------------------
                await webviewSource.EnsureCoreWebView2Async(env);

                // The source view gets only a message handler, with no navigation or new-window
                // handling.
                if (webviewSource.CoreWebView2 != null)
                {
                    webviewSource.WebMessageReceived += WebviewSource_WebMessageReceived;
                }

                // The source page is resolved relative to the executable's folder:
                // Resources\CodeMirror\source.html.
                string srcPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Resources", "CodeMirror", "source.html");
                // If the file is missing, the source page never sends "ready", so
                // _isSourceViewReady stays false and every post to it is skipped.
                if (File.Exists(srcPath))
                {
                    webviewSource.Source = new Uri(srcPath);
                }
                else
                {
                    MessageBox.Show("Source Editor resources not found at " + srcPath);
                }

            }
            catch (Exception ex)
            {
                // Errors are shown only at run time, not in the designer.
                if (!IsInDesignMode)
                    MessageBox.Show("Failed to initialize WebView2 Environment.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Source messages are JSON objects read from WebMessageAsJson. A message without "type",
        /// or one that fails to parse, is ignored, since the catch swallows the error.
        /// </summary>
        private void WebviewSource_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                var json = Newtonsoft.Json.Linq.JObject.Parse(e.WebMessageAsJson);
                string type = json["type"]?.ToString();

                // "ready" can arrive again if the source page reloads, and each time it re-sends
                // the cache and flushes any pending theme.
                if (type == "ready")
                {
                    _isSourceViewReady = true;
                    // Initialize Source with current content
                    if (!string.IsNullOrEmpty(_cachedHtmlContent))
                    {
                        // An empty cache sends nothing, so the source page keeps whatever it
                        // loaded with.
                        var msg = new { type = "setContent", html = _cachedHtmlContent, stable = false };
                        webviewSource.CoreWebView2.PostWebMessageAsString(JsonConvert.SerializeObject(msg));
                    }
                    // SetTheme now sees the source view as ready and posts setTheme to it. It also
                    // re-applies the theme to the design page if that page is ready.
                    if (!string.IsNullOrEmpty(_pendingSourceTheme))
                    {
                        SetTheme(_pendingSourceTheme);
                        _pendingSourceTheme = null;
                    }
                }
                else if (type == "contentChanged")
                {
                    string incomingHtml = json["html"]?.ToString();
                    // A contentChanged message without "html" is ignored.
                    if (incomingHtml == null) return;

                    // A one-shot guard. If the first message after it is armed equals the cache,
                    // it is dropped. If it differs, the flag is still cleared and the message is
                    // treated as a normal edit.
                    if (_suppressNextSourceContentChanged)
                    {
                        if (string.Equals(_cachedHtmlContent, incomingHtml, StringComparison.Ordinal))
                        {
                            _suppressNextSourceContentChanged = false;
                            return;
                        }
                        _suppressNextSourceContentChanged = false;
                    }

                    // Update Cache on REAL user edit
                    if (!string.Equals(_cachedHtmlContent, incomingHtml, StringComparison.Ordinal))
                    {
                        // Only a real difference counts as an edit. That sets the flag which makes
                        // SetMode request a commit when leaving Source.
                        _cachedHtmlContent = incomingHtml;
                        _sourceHasUserEdits = true;
                        RaiseHtmlChanged();
                    }
                }
                else if (type == "contentResponse")
                {
                    // Response to "getContent" - Save before switching
                    string html = json["html"]?.ToString();
                    // A null html becomes "" in the cache, but the waiting task still receives the
                    // raw value, which may be null.
                    _cachedHtmlContent = html ?? "";

                    // TrySetResult makes a duplicate or late response harmless. A response after
                    // the two-second timeout still updates the cache.
                    if (_sourceCommitTcs != null) _sourceCommitTcs.TrySetResult(html);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Design messages are plain strings. TryGetWebMessageAsString yields null for non-string
        /// messages, which match no branch. Any exception is swallowed.
        /// </summary>
        private void Webview_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                var message = e.TryGetWebMessageAsString();
                // Fires on every load of editor.html. Edits are untrusted until the cached HTML
                // has been applied or is known to be empty.
                if (message == "state:ready")
                {
                    _isEditorReady = true;
                    _designReadyForUserEdits = false;
                    // Flush pending theme FIRST (fixes race: HTML sent before theme arrives)
                    if (!string.IsNullOrEmpty(_pendingTheme))
                    {
                        // The pending theme is cleared before SetTheme so that it is not queued
                        // again. _isEditorReady is already true here, so applyTheme runs at once.
                        var theme = _pendingTheme;
                        _pendingTheme = null;
                        // In this branch the cache is not pushed and _designReadyForUserEdits
                        // stays false. The flag records that a stable-content push is awaited
                        // after the theme.
                        _awaitingStableDesignReadyAfterTheme = true;
                        SetTheme(theme);
                    }
                    else if (!string.IsNullOrEmpty(_cachedHtmlContent))
                    {
                        // No theme was pending, so any earlier wait for a post-theme push is
                        // dropped.
                        if (_awaitingStableDesignReadyAfterTheme)
                            _awaitingStableDesignReadyAfterTheme = false;
                        // The push clears _designReadyForUserEdits for non-empty HTML.
                        // "state:setContentApplied" sets it true again.
                        PushHtmlToDesignSurface(_cachedHtmlContent);
                    }
                    else
                    {
                        if (_awaitingStableDesignReadyAfterTheme)
                            _awaitingStableDesignReadyAfterTheme = false;
                        // With an empty cache there is nothing to apply, so edits are trusted at
                        // once.
                        _designReadyForUserEdits = true;
                    }
                }
                else if (message == "state:setContentApplied")
                {
                    // Design surface now has real HTML (and post-render normalization).
                    // Only then may we treat editorChange as user edits.
                    _designReadyForUserEdits = true;
                }
                else if (message != null && message.StartsWith("content:"))
                {
                    // Strips the 8-character "content:" prefix, so "content:<p>Hi</p>" yields
                    // "<p>Hi</p>".
                    string html = message.Substring(8);
                    // Messages that arrive while pushed content is still being applied, or while
                    // a preview is shown, are dropped, not cached.
                    if (!_designReadyForUserEdits || _isInPreview)
                        return;
                    // An echo equal to the cache raises nothing. Only a real change updates the
                    // cache and notifies listeners.
                    if (!string.Equals(_cachedHtmlContent, html, StringComparison.Ordinal))
                    {
                        _cachedHtmlContent = html;
                        RaiseHtmlChanged();
                    }
                }
                else if (message == "action:selectImage")
                {
                    // BeginInvoke defers the modal file dialog until this WebView2 event handler
                    // has returned.
                    this.BeginInvoke(new Action(HandleImageSelection));
                }
                else if (message != null && message.StartsWith("action:openExternal:", StringComparison.Ordinal))
                {
                    // Takes everything after the "action:openExternal:" prefix as the URL.
                    string rawUrl = message.Substring("action:openExternal:".Length);
                    // OpenExternalLink decides whether the URL is opened at all.
                    OpenExternalLink(rawUrl);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs on the UI thread after BeginInvoke and always answers the page through
        /// receiveImage, even when no file was chosen.
        /// </summary>
        private async void HandleImageSelection()
        {
            // We are on UI thread now
            await Task.Delay(100); // Allow WebView to release focus if needed

            // Stays "" if the dialog is cancelled or throws, so the page then receives an empty
            // path.
            string path = "";
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Title = "Select Image";
                    ofd.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.gif;*.bmp;*.webp|All Files|*.*";
                    // The containing form is passed as owner, so the dialog is modal to it.
                    if (ofd.ShowDialog(this.FindForm()) == DialogResult.OK)
                    {
                        // Escape for JS string
                        path = HttpUtility.JavaScriptStringEncode(ofd.FileName);
                    }
                }
            }
            catch (Exception) { }

            if (webview != null && webview.CoreWebView2 != null)
            {
                // The path was already escaped for a single-quoted JavaScript string.
                await webview.CoreWebView2.ExecuteScriptAsync($"receiveImage('{path}');");
            }
        }

        // --- Navigation & Link Handling ---

        private void CoreWebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // editor.html itself always loads. Any other navigation is left alone outside preview,
            // so it happens inside the design view.
            if (IsEditorDocumentUri(e.Uri))
                return;

            if (!IsPreviewMode)
                return;

            // In preview, the in-view navigation is cancelled and handed to OpenExternalLink. A
            // link whose scheme is not http, https or mailto is therefore blocked and not opened.
            e.Cancel = true;
            OpenExternalLink(e.Uri);
        }

        /// <summary>
        /// Outside preview the event is left unhandled, so WebView2 applies its default new-window
        /// behaviour.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            if (!IsPreviewMode)
                return;

            // Marking it handled stops WebView2 from opening its own window. The URI is then
            // opened externally only if its scheme is allowed.
            e.Handled = true;
            OpenExternalLink(e.Uri);
        }

        /// <summary>
        /// Matches only absolute file URIs whose full local path equals the editor document,
        /// ignoring case.
        /// </summary>
        private bool IsEditorDocumentUri(string uri)
        {
            // Before initialization the stored path is null, so nothing matches.
            if (string.IsNullOrWhiteSpace(uri) || string.IsNullOrWhiteSpace(_editorDocumentPath))
                return false;
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri candidate))
                return false;
            // http, https and every other non-file scheme never count as the editor document.
            if (!candidate.IsFile)
                return false;

            string candidatePath = Path.GetFullPath(candidate.LocalPath);
            return string.Equals(candidatePath, _editorDocumentPath, StringComparison.OrdinalIgnoreCase);
        }

                /// <summary>
                /// Passes three guards in order: not blank, absolute, allowed scheme. It then opens
                /// the normalized AbsoluteUri with the shell's default handler. Launch failures are
                /// swallowed.
                /// </summary>
                private void OpenExternalLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri parsedUri))
                return;
            if (!IsSupportedExternalScheme(parsedUri.Scheme))
                return;

            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(parsedUri.AbsoluteUri) { UseShellExecute = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Allows only http, https and mailto, compared case-insensitively, so "HTTPS" also passes.
        /// </summary>
        private static bool IsSupportedExternalScheme(string scheme)
        {
            return string.Equals(scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                || string.Equals(scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                || string.Equals(scheme, Uri.UriSchemeMailto, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Captures whatever the design view is showing as PNG, including a temporary preview, and
        /// passes the bytes to the tile helper. Returns null when the view is missing or the
        /// capture throws.
        /// </summary>
        public async Task<byte[]> CapturePreviewAsync()
        {
            if (webview != null && webview.CoreWebView2 != null)
            {
                try
                {
                    using (var stream = new MemoryStream())
                    {
                        await webview.CoreWebView2.CapturePreviewAsync(CoreWebView2CapturePreviewImageFormat.Png, stream);
                        return VirtualMailer.Helpers.TemplatePreviewTileHelper.NormalizePreviewBytes(stream.ToArray());
                    }
                }
                catch (Exception) { return null; }
            }
            return null;
        }

        /// <summary>
        /// Order matters: the design selection is read before switching, source edits are committed
        /// before the mode changes, and visibility is set last.
        /// </summary>
        public async Task SetMode(EditorMode mode)
        {
            // Switching to the current mode does nothing; it does not refresh content.
            if (_currentMode == mode) return;

            var oldMode = _currentMode;
            string selectionHtmlForSource = null;
            // The selection is captured only for Design to Source, while the design page still
            // holds it.
            if (oldMode == EditorMode.Design && mode == EditorMode.Source && _isEditorReady)
            {
                if (webview?.CoreWebView2 != null)
                    selectionHtmlForSource = await TryGetDesignSelectionHtmlAsync();
            }
            // If leaving Source mode, force a save of current content if comes from editor
            if (_currentMode == EditorMode.Source && _isSourceViewReady && _sourceHasUserEdits)
            {
                // A fresh completion source is created for each commit. The contentResponse branch
                // completes it.
                _sourceCommitTcs = new TaskCompletionSource<string>();
                var msg = new { type = "getContent" };
                webviewSource.CoreWebView2.PostWebMessageAsString(JsonConvert.SerializeObject(msg));
                // Wait for response if needed, or rely on property updated via event

                // Quick wait implementation
                var task = await Task.WhenAny(_sourceCommitTcs.Task, Task.Delay(2000));
                // Waits at most 2000 ms. On timeout a warning is shown and the switch continues
                // with the cache as last set by contentChanged.
                if (task == _sourceCommitTcs.Task)
                {
                    // The result itself is not used, because the message handler has already
                    // written the cache.
                    var html = await _sourceCommitTcs.Task;
                    // _cachedHtmlContent already updated by the handler
                }
                else
                {
                    MessageBox.Show("Timeout waiting for Source Editor to commit changes. Some changes may be lost.");
                }
            }

            // The mode changes only after the commit wait, so CurrentMode still reports Source
            // while that wait runs.
            _currentMode = mode;

            // Design and Preview modes no longer use toolbar
            pnlToolbar.Visible = false;

            // Design refreshes the page from the cache and turns read-only preview off. Neither
            // script call is awaited.
            if (mode == EditorMode.Design)
            {
                this.webview.Visible = true;
                this.webviewSource.Visible = false;

                if (_isEditorReady)
                {
                    // Ensure we refresh content (simulation of refresh)
                    PushHtmlToDesignSurface(_cachedHtmlContent);
                    webview.CoreWebView2.ExecuteScriptAsync("setPreviewMode(false)");
                }
            }
            else if (mode == EditorMode.Source)
            {
                // Cleared so that only edits made during this Source session trigger a commit when
                // leaving.
                _sourceHasUserEdits = false;
                this.webview.Visible = false;
                this.webviewSource.Visible = true;

                if (_isSourceViewReady)
                {
                    // Push latest content TO Source (Design -> Source)
                    var msg = new { type = "setContent", html = _cachedHtmlContent, stable = false };
                    // The source page gets the latest cache, which includes any design edits and
                    // any just-committed source edits.
                    webviewSource.CoreWebView2.PostWebMessageAsString(JsonConvert.SerializeObject(msg));
                    // selectHtml is posted after setContent, and only when the design page
                    // returned a non-blank selection.
                    if (!string.IsNullOrWhiteSpace(selectionHtmlForSource))
                    {
                        var selectionMsg = new { type = "selectHtml", html = selectionHtmlForSource };
                        webviewSource.CoreWebView2.PostWebMessageAsString(JsonConvert.SerializeObject(selectionMsg));
                    }
                }
            }
            else if (mode == EditorMode.Preview)
            {
                // Preview mode shows the design editor in read-only preview.
                // Push the current HTML so preview reflects what was previously edited.
                PushHtmlToDesignSurface(_cachedHtmlContent);
                // The push above runs whether or not the page is ready, but only a ready page can
                // be switched to read-only.
                if (_isEditorReady)
                {
                    webview.CoreWebView2.ExecuteScriptAsync("setPreviewMode(true)");
                }
            }

            // Final visibility overrides the per-branch settings. TextVersion hides both WebViews
            // and shows only the plain-text box.
            webview.Visible = (mode == EditorMode.Design || mode == EditorMode.Preview);
            webviewSource.Visible = (mode == EditorMode.Source);
            txtAltText.Visible = (mode == EditorMode.TextVersion);
        }

        /// <summary>
        /// Temporarily loads preview HTML in the design editor (TinyMCE in read-only mode).
        /// Non-destructive: original content stored in <see cref="_previewRestoreHtml"/>.
        /// </summary>
        internal async Task LoadPreviewHtml(string previewHtml)
        {
            // A null or empty preview is ignored, and _isInPreview is not set.
            if (string.IsNullOrEmpty(previewHtml))
                return;

            // The cache itself is left alone. Design "content:" messages are dropped while
            // _isInPreview is set, so preview HTML never enters it.
            _previewRestoreHtml = _cachedHtmlContent;
            _isInPreview = true;

            // If the page is not ready, the flags are still set but nothing is shown.
            if (_isEditorReady && webview?.CoreWebView2 != null)
            {
                // The preview HTML is set between turning preview mode off and back on. setContent
                // is called directly, so _designReadyForUserEdits is unchanged.
                await webview.CoreWebView2.ExecuteScriptAsync("setPreviewMode(false);");
                string encoded = HttpUtility.JavaScriptStringEncode(previewHtml);
                await webview.CoreWebView2.ExecuteScriptAsync($"setContent('{encoded}');");
                await webview.CoreWebView2.ExecuteScriptAsync("setPreviewMode(true);");
            }
        }

        /// <summary>Restores the editor after a preview that was loaded via <see cref="LoadPreviewHtml"/>.</summary>
        internal void RestoreFromPreview()
        {
            // Calling this without an active preview does nothing.
            if (!_isInPreview) return;

            _isInPreview = false;
            // Pushes the saved HTML back, which also marks design edits as untrusted until
            // "state:setContentApplied" arrives.
            if (_isEditorReady && webview?.CoreWebView2 != null && _previewRestoreHtml != null)
            {
                PushHtmlToDesignSurface(_previewRestoreHtml);
            }
            // Cleared in every case, including when the page was not ready and nothing was pushed.
            _previewRestoreHtml = null;
        }

        /// <summary>
        /// ExecuteScriptAsync returns the script result as JSON, so deserializing unwraps it:
        /// "\"&lt;b&gt;x&lt;/b&gt;\"" becomes "&lt;b&gt;x&lt;/b&gt;", and a JavaScript null becomes
        /// null. Any error also gives null.
        /// </summary>
        private async Task<string> TryGetDesignSelectionHtmlAsync()
        {
            try
            {
                if (!_isEditorReady) return null;
                if (webview?.CoreWebView2 == null) return null;

                var raw = await webview.CoreWebView2.ExecuteScriptAsync("getSelectionHtmlForSource()");
                return JsonConvert.DeserializeObject<string>(raw);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Does nothing until the design page is ready. The value is escaped; the command name is
        /// inserted as given. For example ("FontSize", "16px") runs execCmd('FontSize', '16px'). A
        /// null value becomes ''.
        /// </summary>
        public void ExecuteCommand(string command, object value = null)
        {
            if (!_isEditorReady) return;
            if (webview?.CoreWebView2 == null) return;

            string valStr = HttpUtility.JavaScriptStringEncode(value?.ToString() ?? "");
            webview.CoreWebView2.ExecuteScriptAsync($"execCmd('{command}', '{valStr}')");
        }

        /// <summary>
        /// Queues the name for each view that is not ready yet and applies it at once to each view
        /// that is ready. The design page gets a light/dark name plus four colours; the source page
        /// gets the name and background only.
        /// </summary>
        public void SetTheme(string themeName)
        {
            // Queue theme if editor not ready yet (fixes race condition on first render)
            if (!_isEditorReady)
            {
                // Execution continues, so the source view and the WebView background colours are
                // still updated.
                _pendingTheme = themeName;
                // Don't return here — still apply theme to source editor below
            }

            // Queue source theme if not ready
            if (!_isSourceViewReady)
                _pendingSourceTheme = themeName;

            // For TinyMCE, we want to use the native theme names where possible
            string tinyTheme = AppTheme.CurrentTheme == ThemeType.Dark ? "dark" : "light";

            // A name containing "Dark" wins over one containing "Light". For example "FluentDark"
            // gives "dark". A name containing neither keeps the AppTheme default.
            if (!string.IsNullOrWhiteSpace(themeName))
            {
                if (themeName.IndexOf("Dark", StringComparison.OrdinalIgnoreCase) >= 0)
                    tinyTheme = "dark";
                else if (themeName.IndexOf("Light", StringComparison.OrdinalIgnoreCase) >= 0)
                    tinyTheme = "light";
            }

            // Get Colors
            Color bg = AppTheme.Base;
            Color fore = AppTheme.Base; // Toolbar bg
            Color border = AppTheme.BaseLighter;
            Color accent = AppTheme.PrimaryAccentColor;

            // Formats each colour as uppercase two-digit RGB hex and drops alpha, so (40, 42, 54)
            // becomes "#282A36".
            string hexBg = $"#{bg.R:X2}{bg.G:X2}{bg.B:X2}";
            string hexFore = $"#{fore.R:X2}{fore.G:X2}{fore.B:X2}";
            string hexBorder = $"#{border.R:X2}{border.G:X2}{border.B:X2}";
            string hexAccent = $"#{accent.R:X2}{accent.G:X2}{accent.B:X2}";

            // Sets the colour shown behind each page even before its page is ready.
            if (webview != null) webview.DefaultBackgroundColor = bg;
            if (webviewSource != null) webviewSource.DefaultBackgroundColor = bg;

            if (_isEditorReady)
            {
                // Colours are passed as single-quoted literals. The hex strings contain no quotes.
                if (webview?.CoreWebView2 != null)
                    webview.CoreWebView2.ExecuteScriptAsync($"applyTheme('{tinyTheme}', '{hexBg}', '{hexFore}', '{hexBorder}', '{hexAccent}')");
            }

            if (_isSourceViewReady)
            {
                // The source page receives only the light/dark name and the background colour.
                var msg = new { type = "setTheme", theme = tinyTheme, bg = hexBg };
                if (webviewSource?.CoreWebView2 != null)
                    webviewSource.CoreWebView2.PostWebMessageAsString(JsonConvert.SerializeObject(msg));
            }
        }

        /// <summary>
        /// Marshals onto the UI thread with BeginInvoke when called from another thread, does
        /// nothing once the control is disposed, and swallows dispatch errors.
        /// </summary>
        private void RaiseHtmlChanged()
        {
            try
            {
                if (this.IsDisposed)
                    return;

                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(RaiseHtmlChanged));
                    return;
                }

                HtmlChanged?.Invoke(this, EventArgs.Empty);
            }
            catch
            {
                // Ignore UI dispatch errors during shutdown/threading transitions.
            }
        }
        /// <summary>
        /// Only an empty HTML string is trusted at once. Otherwise edits wait for
        /// "state:setContentApplied". The update task is started without being awaited.
        /// </summary>
        private void PushHtmlToDesignSurface(string html)
        {
            _designReadyForUserEdits = string.IsNullOrEmpty(html);
            UpdateWebViewContent(html);
        }

        private void ThemeResolutionService_ApplicationThemeChanged(object sender, Telerik.WinControls.ThemeChangedEventArgs args)
        {
            // Forwards Telerik theme changes, which carry the new theme name.
            SetTheme(args.ThemeName);
        }

        // --- Native Toolbar Implementation ---

        private void InitializeToolbar()
        {
            // 1. Create Panel
            this.pnlToolbar = new RadPanel();
            // The toolbar is docked to the top and starts hidden. SetMode also sets it hidden on
            // every switch.
            this.pnlToolbar.Dock = DockStyle.Top;
            this.pnlToolbar.Height = 40;
            this.pnlToolbar.Visible = false; // Start hidden
            this.Controls.Add(pnlToolbar);

            // 2. FlowLayout inside Panel for scrolling
            this.flow = new FlowLayoutPanel();
            // A non-wrapping, auto-scrolling flow keeps all controls on one line that can scroll
            // sideways.
            this.flow.Dock = DockStyle.Fill;
            this.flow.AutoSize = false;
            this.flow.WrapContents = false;
            this.flow.AutoScroll = true;
            this.flow.FlowDirection = FlowDirection.LeftToRight;
            this.flow.Padding = new Padding(2);
            this.pnlToolbar.Controls.Add(flow);

            // --- Populate Toolbar ---

            // Font Name
            RadLabel lblFont = new RadLabel { Text = "Font:", AutoSize = true, TextAlignment = System.Drawing.ContentAlignment.MiddleLeft };
            // Top padding drops the label's text into line with the dropdown.
            lblFont.Padding = new Padding(0, 6, 0, 0);
            flow.Controls.Add(lblFont);

            this.ddlFont = new RadDropDownList();
            ddlFont.Items.Add("Arial");
            ddlFont.Items.Add("Helvetica");
            ddlFont.Items.Add("Verdana");
            ddlFont.Items.Add("Tahoma");
            ddlFont.Items.Add("Trebuchet MS");
            ddlFont.Items.Add("Courier New");
            ddlFont.Items.Add("Georgia");
            ddlFont.Items.Add("Times New Roman");
            // The initial index is set before the handler is attached, so no command runs during
            // construction.
            ddlFont.SelectedIndex = 0;
            ddlFont.Width = 120;
            ddlFont.MinimumSize = new Size(120, 24);
            // Before the editor is ready, ExecuteCommand ignores the change.
            ddlFont.SelectedIndexChanged += (s, e) => ExecuteCommand("FontName", ddlFont.Text);
            flow.Controls.Add(ddlFont);

            // Font Size
            this.ddlSize = new RadDropDownList();
            string[] sizes = new string[] { "10px", "11px", "12px", "13px", "14px", "15px", "16px", "18px", "20px", "24px", "28px", "32px", "36px", "48px" };
            foreach (var s in sizes) ddlSize.Items.Add(s);
            ddlSize.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            // Index 6 is "16px" in the sizes array, counting from "10px" at index 0.
            ddlSize.SelectedIndex = 6; // 16px default
            ddlSize.Width = 65;
            ddlSize.SelectedIndexChanged += (s, e) => ExecuteCommand("FontSize", ddlSize.Text);
            flow.Controls.Add(ddlSize);

            // Vertical-bar labels act as separators between groups of toolbar controls.
            flow.Controls.Add(new RadLabel { Text = "|", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });

            // Format
            AddButton(flow, "B", "Bold", true);
            AddButton(flow, "I", "Italic", true);
            AddButton(flow, "U", "Underline", true);

            flow.Controls.Add(new RadLabel { Text = "|", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });

            // Alignment
            AddButton(flow, "L", "JustifyLeft");
            AddButton(flow, "C", "JustifyCenter");
            AddButton(flow, "R", "JustifyRight");

            flow.Controls.Add(new RadLabel { Text = "|", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });

            // Tokens
            this.ddlTokens = new RadDropDownList();
            ddlTokens.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            // NullText is shown when no token is selected, which is the state the handler returns
            // the list to.
            ddlTokens.NullText = "Insert Token...";
            ddlTokens.Items.Add("{{First}}");
            ddlTokens.Items.Add("{{Last}}");
            ddlTokens.Items.Add("{{FullName}}");
            ddlTokens.Items.Add("{{Company}}");
            ddlTokens.Items.Add("{{Email}}");
            ddlTokens.Items.Add("{{EmailDisplayName}}");
            ddlTokens.Width = 120;
            // Inserts the chosen token as text at the design caret.
            ddlTokens.SelectedIndexChanged += DdlTokens_SelectedIndexChanged;
            flow.Controls.Add(ddlTokens);

            flow.Controls.Add(new RadLabel { Text = "|", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });

            // Import
            var btnImport = new RadButton { Text = "Import HTML" };
            // Import replaces the whole content through HtmlContent.
            btnImport.Click += BtnImport_Click;
            flow.Controls.Add(btnImport);

            flow.Controls.Add(new RadLabel { Text = "|", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });

            // Table
            var btnTable = new RadButton { Text = "Table" };
            // Each click builds a new picker and a borderless popup form placed just below the
            // button.
            btnTable.Click += (s, e) =>
            {
                var picker = new TableGridPicker();
                // The popup is 2 pixels larger than the picker, so its white background shows as a
                // 1-pixel border.
                picker.Size = new System.Drawing.Size(160, 160);

                // Host in transient popup Form so it can overlay other controls
                var fPopup = new Form
                {
                    FormBorderStyle = FormBorderStyle.None,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.Manual,
                    Size = new Size(picker.Width + 2, picker.Height + 2),
                    BackColor = Color.White // Border effect
                };
                // The popup closes when it loses focus, so clicking elsewhere dismisses it.
                fPopup.Controls.Add(picker);

                // Close popup when it loses focus
                fPopup.Deactivate += (sender, args) => fPopup.Close();

                // X is the column count and Y the row count. For example X=3, Y=2 builds 2 rows of
                // 3 non-breaking-space cells.
                picker.TableSelected += (senderPicker, point) =>
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("<table border='1' width='100%' style='border-collapse:collapse;'>");
                    for (int row = 0; row < point.Y; row++)
                    {
                        sb.Append("<tr>");
                        for (int col = 0; col < point.X; col++)
                        {
                            sb.Append("<td>&nbsp;</td>");
                        }
                        sb.Append("</tr>");
                    }
                    sb.Append("</table>");
                    string html = sb.ToString();
                    // The table is pasted into the design page, so it is ignored until the editor
                    // is ready.
                    ExecuteCommand("PasteHtml", html);
                    fPopup.Close();
                };

                // Position below the toolbar button
                var screenPoint = btnTable.PointToScreen(new Point(0, btnTable.Height));
                // Screen coordinates of the button's bottom-left corner.
                fPopup.Location = screenPoint;
                fPopup.Show();
            };
            flow.Controls.Add(btnTable);
        }

        /// <summary>
        /// Adds a fixed-width button that sends its command with no value. The command is also kept
        /// in Tag.
        /// </summary>
        private void AddButton(FlowLayoutPanel p, string text, string command, bool bold = false)
        {
            var btn = new RadButton();
            btn.Text = text;
            btn.Tag = command;
            btn.Width = 30;
            if (bold) btn.Font = new Font(btn.Font, FontStyle.Bold);
            btn.Click += (s, e) => ExecuteCommand(command);
            p.Controls.Add(btn);
        }

        /// <summary>
        /// Setting SelectedIndex to -1 fires this handler again, and the &gt;= 0 check ends that
        /// second call. Clearing the selection also lets the same token be chosen twice in a row.
        /// </summary>
        private void DdlTokens_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlTokens.SelectedIndex >= 0)
            {
                string token = ddlTokens.SelectedItem.Text;
                ExecuteCommand("InsertText", token);
                ddlTokens.SelectedIndex = -1;
                ddlTokens.Text = "Insert Token...";
            }
        }

        /// <summary>
        /// The dialog has no owner form. The imported file goes through the HtmlContent setter,
        /// which pushes it to each ready view but raises no HtmlChanged itself.
        /// </summary>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "HTML Files|*.html;*.htm";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // ReadAllText detects the encoding from a byte-order mark and otherwise
                        // reads UTF-8.
                        string html = File.ReadAllText(ofd.FileName);
                        this.HtmlContent = html;
                    }
                    catch (Exception ex)
                    {
                        // Read errors are reported and the existing content is kept.
                        MessageBox.Show("Import Failed: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes designer components, then the base control, which disposes child controls
        /// including both WebViews.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Container for designer-created components, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            webview = new WebView2();
            webviewSource = new WebView2();
            txtAltText = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)webview).BeginInit();
            ((System.ComponentModel.ISupportInitialize)webviewSource).BeginInit();
            SuspendLayout();
            //
            // webview
            //
            webview.CreationProperties = null;
            webview.DefaultBackgroundColor = System.Drawing.Color.White;
            webview.Dock = System.Windows.Forms.DockStyle.Fill;
            webview.Location = new System.Drawing.Point(0, 0);
            webview.Name = "webview";
            webview.Size = new System.Drawing.Size(600, 400);
            webview.TabIndex = 0;
            webview.ZoomFactor = 1D;
            //
            // webviewSource
            //
            webviewSource.CreationProperties = null;
            webviewSource.DefaultBackgroundColor = System.Drawing.Color.FromArgb(40, 42, 54);
            webviewSource.Dock = System.Windows.Forms.DockStyle.Fill;
            webviewSource.Location = new System.Drawing.Point(0, 0);
            webviewSource.Name = "webviewSource";
            webviewSource.Size = new System.Drawing.Size(600, 400);
            webviewSource.TabIndex = 2;
            webviewSource.Visible = false;
            webviewSource.ZoomFactor = 1D;
            //
            // txtAltText
            //
            txtAltText.BackColor = System.Drawing.Color.White;
            txtAltText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtAltText.Dock = System.Windows.Forms.DockStyle.Fill;
            txtAltText.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            txtAltText.Location = new System.Drawing.Point(0, 0);
            txtAltText.Multiline = true;
            txtAltText.Name = "txtAltText";
            txtAltText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            txtAltText.Size = new System.Drawing.Size(600, 400);
            txtAltText.TabIndex = 3;
            txtAltText.Visible = false;
            //
            // CampaignEmailEditor
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(webview);
            Controls.Add(webviewSource);
            Controls.Add(txtAltText);
            Name = "CampaignEmailEditor";
            Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)webview).EndInit();
            ((System.ComponentModel.ISupportInitialize)webviewSource).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Design surface that loads editor.html. It is also used for preview and capture.
        /// </summary>
        private WebView2 webview;
        /// <summary>
        /// Source editor view that loads source.html and talks to this control through JSON
        /// messages.
        /// </summary>
        private WebView2 webviewSource;
        /// <summary>
        /// Plain-text version editor, exposed through AltText and visible only in TextVersion mode.
        /// </summary>
        private System.Windows.Forms.TextBox txtAltText;
    }
}
