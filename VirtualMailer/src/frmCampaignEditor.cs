/*
 * Hosts the campaign editor window, which loads an existing campaign or creates and saves a new
 * one, fills the form from it, and tracks unsaved edits. The constructor builds the layout: it
 * inserts three custom strips (priority, message format, tracking) into the first command bar row
 * and evens out the input row heights. The Load handler works in a fixed order. It resolves the
 * campaign, configures the attachment grid, populates controls and bindings, and wires event
 * handlers. Only then does it clear the loading flag and take a clean-state snapshot, so dirty
 * checks compare later edits against what was loaded. The stacked toggle groups update the
 * campaign through SetMessagePriority and SetMessageFormat, then re-check dirty state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using HtmlAgilityPack;
using System.Data;
using System.Data.Entity;
using System.Drawing;
using System.IO;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using VirtualMailer.Helpers;
using VirtualMailer.Licensing;
using MailBee.ImapMail;
using VirtualMailer.Classes;

namespace VirtualMailer
{
    public partial class frmCampaignEditor : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// A value of 0 or less makes Load create a new campaign; Load then overwrites this with
        /// the new row's ID.
        /// </summary>
        internal int CampaignID { get; set; }
        internal bool CancelExecute { get; set; }
        /// <summary>
        /// Used only when Load creates a new campaign, together with NewCampaignDescription, as
        /// constructor arguments for Campaign.
        /// </summary>
        internal string NewCampaingName { get; set; }
        internal string NewCampaignDescription { get; set; }
        /// <summary>
        /// Read only on the new-campaign path; a value above 0 makes Load apply that template to
        /// the fresh campaign.
        /// </summary>
        internal int InitialTemplateID { get; set; }
        /// <summary>
        /// Read-only view of executeInProgress, which this form alone sets.
        /// </summary>
        internal bool IsExecuteInProgress => this.executeInProgress;
        /// <summary>
        /// Stays null when an existing CampaignID matches no row; Load then skips PopulateForm,
        /// SetupDataBindings, the dirty snapshot and the tagline rule.
        /// </summary>
        private Campaign editCampaign { get; set; }
        public static event Action TemplateSaved;

        private bool campaignSaved;
        private bool executeInProgress;
        private bool _suppressToggleAction;
        /// <summary>
        /// Stays true until Load has finished populating controls and subscribing change events.
        /// </summary>
        private bool formIsLoading = true;
        private string _cleanEditorStateSignature = string.Empty;
        /// <summary>
        /// A set, so adding an ID that is already present has no effect.
        /// </summary>
        private readonly HashSet<int> _mailAccountEditorRefreshSubscriptions = new HashSet<int>();
        private readonly ToolTip _tt = new ToolTip();
        /// <summary>
        /// One entity context per form instance; editCampaign is loaded through it or added to it,
        /// so later saves go through this same context.
        /// </summary>
        private ZenvaNoMailerEntities dataLayer = new ZenvaNoMailerEntities();
        private StatusBarManager _statusManager;

        private RadToggleButton cmdHighPriority;
        private RadToggleButton cmdNormalPriority;
        private RadToggleButton cmdLowPriority;
        private RadToggleButton cmdHTMLFormat;
        private RadToggleButton cmdPlainTextFormat;
        private RadCheckBox cmdDeliverReceipt;
        private RadCheckBox cmdReadReceipt;
        private RadCheckBox cmdTrackingEnabled;
        private RadCheckBox cmdUnsubscribeEnabled;
        private IContainer components;
        private TextBox txtMessagePlain;
        private RadButton btnEmailFrom;
        private RadLabel radLabel2;
        private RadDropDownList cboMailAccount;
        private RadButton btnTo;
        private RadStatusStrip statusStripMain;
        private RadButton btnMailAccount;
        private RadPanorama panoramaEditMode;
        private RadTileElement tileEditModeDesign;
        private RadTileElement tileEditModeSource;
        private RadTileElement tileEditModePreview;
        private RadPanel panelEditMode;
        private RadPanel panelHTMLDesign;
        private RadMenuItem menuSaveTemplate;
        private RadToggleButtonElement radToggleButtonElement1;
        private RadProgressBarElement progressExecute;
        private RadButtonElement btnExecuteCancel;
        private RadButtonElement radButtonElement1;
        private RadButtonElement radButtonElement2;
        private VirtualMailer.Controls.CampaignEmailEditor campaignEmailEditor;
        private RadMultiColumnComboBox comboFileAttachments;
        private RadOffice2007ScreenTipElement radOffice2007ScreenTipElement1;
        private RadOffice2007ScreenTipElement radOffice2007ScreenTipElement2;
        private RadOffice2007ScreenTipElement radOffice2007ScreenTipElement4;
        private RadOffice2007ScreenTipElement radOffice2007ScreenTipElement3;
        private ToolStripButton toolStripButton1;
        private ProgressBar progressBar1;
        private RadLabelElement statusBarMessage;
        private RadButton btnSave;
        private RadButton btnExecute;
        private Panel topCommandBarPanel;
        private CommandBarButton cmdButtonStatistics;
        private CommandBarRowElement commandBarRowElement;
        private CommandBarStripElement stripProperties;
        private CommandBarButton cmdBtnProperties;
        private CommandBarSeparator grpBarSeparator2;
        private CommandBarStripElement commandBarStripReplyOptions;
        private CommandBarToggleButton cmdCarbonCopy;
        private CommandBarToggleButton cmdBlindCopy;
        private CommandBarToggleButton cmdReplyTo;
        private CommandBarSeparator grpBarSeparator5;
        private CommandBarStripElement commandBarStripRecurrence;
        private CommandBarToggleButton cmdRecurrence;
        private CommandBarStripElement commandBarStripAttach;
        private CommandBarButton cmdAttach;
        private CommandBarSeparator commandBarSeparator2;
        private CommandBarStripElement commandBarStripTemplates;
        private CommandBarButton cmdSaveTemplate;
        private CommandBarButton cmdImportTemplate;
        private CommandBarStripElement commandBarStripHistory;
        private CommandBarButton cmdHistory;
        private RadCommandBar cmdBarCampaignEditor;
        private CommandBarSeparator commandBarSeparator1;
        private CommandBarSeparator commandBarSeparator3;
        private TableLayoutPanel tableLayoutPanel;
        private Panel EditorPanel;
        private Panel bottomTableLayoutSpacer;
        private RadToggleButton radFocusButton;
        private RadTextBoxControl txtMailingLists;
        private RadTextBoxControl txtMessageFrom;
        private RadTextBoxControl txtSubject;
        private RadButton btnAttachFile;
        private RadLabel summaryLabel;
        private RadTileElement tileEditModeAltText;
        private RadCheckBox chkAutoGenAltText;
        private CommandBarStripElement commandBarAdvancedSettings;
        private CommandBarButton cmdAdvancedSettings;
        private CommandBarButton commandBarButton1;
        private CommandBarSeparator commandBarSeparator4;
        private CommandBarButton cmdCheckHTML;
        private CommandBarButton commandBarButton2;
        private CommandBarButton cmdSyncTracking;
        private CommandBarButton cmdSyncBounces;
        private CommandBarSeparator commandBarSeparator5;

        public frmCampaignEditor()
        {
            InitializeComponent();
            TelerikThemeHelper.ApplyStandardFontRecursive(this.panelEditMode);
            TelerikThemeHelper.ApplyStandardFontRecursive(this.tableLayoutPanel);
            this.summaryLabel.Font = AppTheme.SmallerFont;
            this._statusManager = new StatusBarManager(this.statusStripMain, this.statusBarMessage);
            this._statusManager.HookFormEvents(this);

            // Stack Host 1: Priority toggles
            var secondRow = cmdBarCampaignEditor.Rows[0];
            // Each group gets its own strip so it can sit at a fixed place in the row, between the
            // designer-made strips.
            var priorityStrip = new CommandBarStripElement { Visibility = ElementVisibility.Visible };
            priorityStrip.Items.Add(this.CreatePriorityStackHost());
            // Works out the insert slot: if the row already has strips, priority goes at 1, format
            // at 2 and tracking at 3; on an empty row they go at 0, 1 and 2. Each later insert
            // bumps the index by one.
            int stripLastPriorityIndex = secondRow.Strips.Count > 0 ? 1 : 0;
            secondRow.Strips.Insert(stripLastPriorityIndex, priorityStrip);

            // Stack Host 2: Message Format mutually exclusive toggles (matching Upload Post Editor style)
            var formatStrip = new CommandBarStripElement { Visibility = ElementVisibility.Visible };
            var formatHost = CreateMessageFormatStackHost();
            formatStrip.Items.Add(formatHost);
            // The separator belongs to the format strip and follows its host, so it is drawn
            // before the tracking strip.
            formatStrip.Items.Add(new CommandBarSeparator());
            stripLastPriorityIndex++;
            secondRow.Strips.Insert(stripLastPriorityIndex, formatStrip);

            // Stack Host 3: Tracking Parameters
            var trackingStrip = new CommandBarStripElement { Visibility = ElementVisibility.Visible };
            trackingStrip.Items.Add(this.CreateTrackingStackHost());
            stripLastPriorityIndex++;
            secondRow.Strips.Insert(stripLastPriorityIndex, trackingStrip);

            // Set up Separators - Make them thick and tall
            this.StyleCommandBarSeparators(this.cmdBarCampaignEditor, 70);

            TelerikThemeHelper.SetLabelColor(this.summaryLabel,
                System.Drawing.Color.FromArgb(170, 170, 170));

            TelerikThemeHelper.ConfigureTextBoxControl(txtMailingLists, true);
            TelerikThemeHelper.ConfigureTextBoxControl(txtMessageFrom, true);
            TelerikThemeHelper.ConfigureTextBoxControl(txtSubject, false, false, 1.05f, true);

            // Force uniform heights on all input rows using the border thickness offsets
            int borderOffset = btnTo.ButtonElement.BorderThickness.Top;

            // btnTo
            btnTo.ButtonElement.Size = new System.Drawing.Size(0,
                btnTo.ButtonElement.Size.Height + (borderOffset * 2));

            // btnEmailFrom
            btnEmailFrom.ButtonElement.Size = new System.Drawing.Size(0,
                btnEmailFrom.ButtonElement.Size.Height + (borderOffset * 2));

            btnMailAccount.ButtonElement.Size = new System.Drawing.Size(0,
                btnMailAccount.ButtonElement.Size.Height + (borderOffset * 2));

            // Safe radFocusButton base height expansion
            radFocusButton.ButtonElement.Size = new System.Drawing.Size(0,
                radFocusButton.ButtonElement.Size.Height + (borderOffset * 2));

            TelerikThemeHelper.StyleToggleButton(this.radFocusButton);

            // Style status bar
            TelerikThemeHelper.StyleStatusBar(this.statusStripMain);

            TelerikThemeHelper.StyleButton(btnTo, AppTheme.BaseDarker);
            TelerikThemeHelper.StyleButton(btnEmailFrom, AppTheme.BaseDarker);
            TelerikThemeHelper.StyleButton(btnMailAccount, AppTheme.BaseDarker);
            TelerikThemeHelper.StyleButton(btnAttachFile, AppTheme.BaseDarker);

            // Style action buttons
            TelerikThemeHelper.StyleButton(btnSave);
            TelerikThemeHelper.StyleButton(btnExecute);
        }

        /// <summary>
        /// Load's order matters. Handlers and the loading flag are set only after the form has been
        /// populated, and the clean snapshot is taken last.
        /// </summary>
        private void frmCampaignEditor_Load(object sender, EventArgs e)
        {
            // Initialize campaign database object
            if (this.CampaignID > 0)
            {
                // Editing an existing Campaign - Get campaign object
                editCampaign = dataLayer.Campaigns.Where(x => x.ID == this.CampaignID).SingleOrDefault();
            }
            else
            {
                // New Campaign - Create campaign object
                editCampaign = new Campaign(NewCampaingName, NewCampaignDescription);
                // The new campaign is saved at once, before the user edits anything, so it has a
                // database row and ID from the start.
                dataLayer.Campaigns.Add(editCampaign);
                dataLayer.SaveChanges();
                // Set the CampaignID so that Save/Send → SaveTemplateLog look up the correct Campaign
                this.CampaignID = editCampaign.ID;
                // Adds the newly created campaign to the main window's campaign grid.
                Program.MainCampaignAccounts.PopulateCampaignGridItem(editCampaign, false);
                if (this.InitialTemplateID > 0)
                {
                    // Templates are applied only to new campaigns, never when an existing one is
                    // reopened.
                    this.InitializeNewCampaignTemplate(this.InitialTemplateID);
                }
            }

            // Display send campaign controls
            progressExecute.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // The progress bar and cancel button stay hidden until a send is started.
            btnExecuteCancel.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            SetScreenTips();

            // DropDownList style stops typing in the box, so it only shows a choice and Text
            // starts empty.
            comboFileAttachments.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            comboFileAttachments.Text = "";

            //Setup the drop down size so the multicolumned combo box looks decent
            comboFileAttachments.DropDownMinSize = new Size(450, 300);
            comboFileAttachments.AutoSizeDropDownHeight = true;
            comboFileAttachments.AutoSizeDropDownToBestFit = true;

            // Builds the attachment grid inside the combo's drop-down; the column names given here
            // are the names later code looks up.
            var gridHelper = new TelerikGridHelper(comboFileAttachments.EditorControl, true, true, false, 34);
            gridHelper.GenerateGridviewTextColumn("fileNames");
            gridHelper.GenerateGridviewTextColumn("ID");
            gridHelper.GenerateGridviewTextColumn("File", 24);
            gridHelper.GenerateGridCommandColumn("Remove", 80);
            // The cast relies on the "Remove" name matching the command column created just above;
            // a different name would give null here.
            var removeColumn = (GridViewCommandColumn)comboFileAttachments.EditorControl.Columns["Remove"];
            removeColumn.HeaderText = "";
            removeColumn.Width = 80;
            removeColumn.AllowResize = false;
            removeColumn.DefaultText = "Remove";
            removeColumn.UseDefaultText = true;
            // Hooked before PopulateFileAttachments so the first rows added already get this
            // formatting.
            comboFileAttachments.EditorControl.CellFormatting += comboFileAttachments_EditorControl_CellFormatting;

            PopulateFileAttachments();

            // Populate drop-down boxes
            cboMailAccount.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            PopulateMailAccounts();

            // A failed lookup leaves the form unpopulated and unbound, but the rest of Load still
            // runs.
            if (this.editCampaign != null)
            {
                // Populate form
                PopulateForm();

                // Setup Data Binding
                SetupDataBindings();
            }

            // Subscribed after PopulateMailAccounts and PopulateForm, so selections made while
            // filling the form never reach this handler.
            cboMailAccount.SelectedIndexChanged += CboMailAccount_SelectedIndexChanged;

            // Wire EditMode Toggle Button Events
            this.tileEditModeDesign.Click += EditMode;
            this.tileEditModePreview.Click += EditMode;
            this.tileEditModeSource.Click += EditMode;
            this.tileEditModeAltText.Click += EditMode;

            // Hover/selection feedback for the edit-mode tiles
            this.tileEditModeDesign.MouseEnter += EditModeTileMouseEnter;
            this.tileEditModeSource.MouseEnter += EditModeTileMouseEnter;
            this.tileEditModePreview.MouseEnter += EditModeTileMouseEnter;
            this.tileEditModeAltText.MouseEnter += EditModeTileMouseEnter;
            this.tileEditModeDesign.MouseLeave += EditModeTileMouseLeave;
            this.tileEditModeSource.MouseLeave += EditModeTileMouseLeave;
            this.tileEditModePreview.MouseLeave += EditModeTileMouseLeave;
            this.tileEditModeAltText.MouseLeave += EditModeTileMouseLeave;

            comboFileAttachments.DropDownOpened += comboFileAttachments_DropDownOpened;

            // Both checks run after the form is populated, so they see the campaign's loaded mail
            // account and settings.
            this.ValidateTrackingAvailability();
            this.EnforceSendGridSenderIdentity();

            this.SubscribeToChangeEvents();
            // Change events are wired first; the flag is cleared only once all population is over.
            this.formIsLoading = false;
            if (this.editCampaign != null)
            {
                // The snapshot is taken from the fully loaded form, so a freshly opened campaign
                // starts as clean.
                this.ResetEditorDirtySnapshot();

                // When the license does not allow removing the tagline, the campaign is switched
                // back to showing it, whatever was stored.
                if (!LicenseEnforcer.CanRemoveTagline(null) && !this.editCampaign.CreatedByTaglineEnabled)
                    this.editCampaign.CreatedByTaglineEnabled = true;
            }

            this.CheckDirtyState();

            // Initial tile styling
            UpdateEditModeTileSelection(this.tileEditModeDesign);
        }

        // ---- Compact toggle-button stack helpers (mutually exclusive, Upload Post style) ----
        private Telerik.WinControls.UI.CommandBarHostItem CreatePriorityStackHost()
        {
            // Fixed 94x70 host: three 20 px buttons plus 2 px padding on each side (60 + 4 = 64)
            // fit inside 70.
            var host = new TableLayoutPanel
            {
                ColumnCount = 1,
                RowCount = 3,
                AutoSize = false,
                Size = new Size(94, 70),
                Margin = new Padding(0),
                Padding = new Padding(2),
                BackColor = Color.Transparent
            };

            cmdHighPriority = CreateStackedToggleButton("High Priority");
            cmdHighPriority.Name = "cmdHighPriority";

            cmdNormalPriority = CreateStackedToggleButton("Normal", true);
            cmdNormalPriority.Name = "cmdNormalPriority";

            cmdLowPriority = CreateStackedToggleButton("Low Priority");
            cmdLowPriority.Name = "cmdLowPriority";

            // Wired before the data handlers below. Multicast events run in subscription order, so
            // exclusivity settles the other buttons first. Switching one button on fires its
            // siblings' handlers for their Off change before its own SetMessagePriority runs.
            WireMutuallyExclusive(cmdHighPriority, cmdNormalPriority, cmdLowPriority);

            host.Controls.Add(cmdHighPriority, 0, 0);
            host.Controls.Add(cmdNormalPriority, 0, 1);
            host.Controls.Add(cmdLowPriority, 0, 2);

            // Hook the data update logic
            cmdHighPriority.ToggleStateChanged += (s, args) => { this.SetMessagePriority(s, EventArgs.Empty); this.CheckDirtyState(); };
            cmdNormalPriority.ToggleStateChanged += (s, args) => { this.SetMessagePriority(s, EventArgs.Empty); this.CheckDirtyState(); };
            cmdLowPriority.ToggleStateChanged += (s, args) => { this.SetMessagePriority(s, EventArgs.Empty); this.CheckDirtyState(); };

            // MinSize equal to MaxSize pins the host item to the panel's size, so the command bar
            // cannot stretch or shrink it.
            return new Telerik.WinControls.UI.CommandBarHostItem(host)
            {
                MinSize = host.Size,
                MaxSize = host.Size,
                Margin = new Padding(6, 0, 6, 0),
                Padding = new Padding(0),
                Visibility = ElementVisibility.Visible
            };
        }

        private Telerik.WinControls.UI.CommandBarHostItem CreateMessageFormatStackHost()
        {
            // Two 20 px buttons plus 4 px of padding (44) fit the 48 px height.
            var host = new TableLayoutPanel
            {
                ColumnCount = 1,
                RowCount = 2,
                AutoSize = false,
                Size = new Size(84, 48),
                Margin = new Padding(0),
                Padding = new Padding(2),
                BackColor = Color.Transparent
            };

            cmdHTMLFormat = CreateStackedToggleButton("HTML", true);
            cmdHTMLFormat.Name = "cmdHTMLFormat";

            cmdPlainTextFormat = CreateStackedToggleButton("Plain Text");
            cmdPlainTextFormat.Name = "cmdPlainTextFormat";

            // HTML starts on, so exactly one format is selected from the start.
            WireMutuallyExclusive(cmdHTMLFormat, cmdPlainTextFormat);

            host.Controls.Add(cmdHTMLFormat, 0, 0);
            host.Controls.Add(cmdPlainTextFormat, 0, 1);

            cmdHTMLFormat.ToggleStateChanged += (s, args) => { this.SetMessageFormat(s, EventArgs.Empty); this.CheckDirtyState(); };
            cmdPlainTextFormat.ToggleStateChanged += (s, args) => { this.SetMessageFormat(s, EventArgs.Empty); this.CheckDirtyState(); };

            return new Telerik.WinControls.UI.CommandBarHostItem(host)
            {
                MinSize = host.Size,
                MaxSize = host.Size,
                Margin = new Padding(6, 0, 6, 0),
                Padding = new Padding(0),
                Alignment = System.Drawing.ContentAlignment.MiddleCenter,
                Visibility = ElementVisibility.Visible
            };
        }

        private Telerik.WinControls.UI.CommandBarHostItem CreateTrackingStackHost()
        {
            // Four rows are declared, but only rows 2 and 3 get controls; rows 0 and 1 stay empty.
            var host = new TableLayoutPanel
            {
                ColumnCount = 1,
                RowCount = 4,
                AutoSize = false,
                Size = new Size(114, 45),
                Margin = new Padding(0),
                Padding = new Padding(2),
                BackColor = Color.Transparent
            };

            cmdTrackingEnabled = CreateStackedCheckBox("Track Open Rates");
            cmdTrackingEnabled.Name = "cmdTrackingEnabled";
            // The 5 px bottom margin spaces the two check boxes apart.
            cmdTrackingEnabled.Margin = new Padding(0, 0, 0, 5); // spacer gap

            cmdUnsubscribeEnabled = CreateStackedCheckBox("Unsubscribe Link");
            cmdUnsubscribeEnabled.Name = "cmdUnsubscribeEnabled";

            host.Controls.Add(cmdTrackingEnabled, 0, 2);
            host.Controls.Add(cmdUnsubscribeEnabled, 0, 3);

            // These check boxes only trigger a dirty check here; no handler in this code writes
            // their value into the campaign.
            cmdTrackingEnabled.ToggleStateChanged += (s, args) => CheckDirtyState();
            cmdUnsubscribeEnabled.ToggleStateChanged += (s, args) => CheckDirtyState();

            return new Telerik.WinControls.UI.CommandBarHostItem(host)
            {
                MinSize = host.Size,
                MaxSize = host.Size,
                Margin = new Padding(6, 0, 6, 0),
                Padding = new Padding(0),
                Visibility = ElementVisibility.Visible
            };
        }

        /// <summary>
        /// Check-box counterpart of CreateStackedToggleButton. Its border is hidden and its root
        /// margin and padding are zeroed so its text lines up with the stacked toggle buttons.
        /// </summary>
        private RadCheckBox CreateStackedCheckBox(string text, bool isChecked = false)
        {
            var checkBox = new RadCheckBox
            {
                Text = text,
                AutoSize = false,
                Size = new Size(170, 16),
                IsChecked = isChecked,
                Margin = new Padding(0),
                Padding = new Padding(4, 0, 0, 0)
            };

            checkBox.ButtonElement.BorderElement.Visibility = ElementVisibility.Collapsed;

            // Strip child elements margin/padding to synchronize standard text offsets
            checkBox.RootElement.Margin = new Padding(0);
            checkBox.RootElement.Padding = new Padding(0);

            return checkBox;
        }

        /// <summary>
        /// Makes the given buttons act like radio buttons. Turning one on turns every other one
        /// off. Turning off the only one that is on turns it straight back on, so once a button is
        /// on, one always stays on. The params array is captured by each handler, so the group is
        /// fixed when this is called.
        /// </summary>
        private void WireMutuallyExclusive(params RadToggleButton[] buttons)
        {
            foreach (var btn in buttons)
            {
                btn.ToggleStateChanged += (s, e) =>
                {
                    var current = (RadToggleButton)s;
                    // Example: High turned on sets Normal and Low off. Normal's own handler then
                    // runs with Off, sees High on, and does nothing.
                    if (current.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        foreach (var other in buttons)
                        {
                            if (other != current)
                                other.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
                        }
                    }
                    else
                    {
                        // Clicking the already-selected button moves it to Off. No other button is
                        // on, so it is set back on, which fires this handler again through the On
                        // branch.
                        if (!buttons.Any(b => b.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On))
                        {
                            current.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// The initial ToggleState is set before any form handler is attached, so creating a button
        /// that starts on fires neither the exclusivity nor the data handlers.
        /// </summary>
        private RadToggleButton CreateStackedToggleButton(string text, bool isChecked = false)
        {
            var btn = new RadToggleButton
            {
                Text = text,
                AutoSize = false,
                Size = new Size(90, 20)
            };
            btn.ToggleState = isChecked ? ToggleState.On : ToggleState.Off;
            btn.Margin = new Padding(0);
            btn.Padding = new Padding(4, 0, 4, 0);
            btn.ButtonElement.BorderElement.Visibility = ElementVisibility.Collapsed;

            // Strip child elements margin/padding to synchronize standard text offsets
            btn.RootElement.Margin = new Padding(0);
            btn.RootElement.Padding = new Padding(0);

            // Force text with checkbox or no image to align to the left
            btn.TextAlignment = ContentAlignment.MiddleLeft;
            btn.TextImageRelation = TextImageRelation.ImageBeforeText;

            TelerikThemeHelper.StyleStackedToggleButton(btn);
            return btn;
        }

        /// <summary>
        /// Uses each tile's Tag as a selected flag. The first pass marks every tile unselected and
        /// calls the mouse-leave handler on each. The second pass gives the tagged tile an accent
        /// border and darker fill and resets all others.
        /// </summary>
        private void UpdateEditModeTileSelection(Telerik.WinControls.UI.RadTileElement selectedTile)
        {
            // With nothing to select, or before the panorama exists, the tiles are left unchanged.
            if (selectedTile == null || panoramaEditMode == null) return;

            // Reset all tiles, then give the selected one an accent border and darker fill
            foreach (var tile in panoramaEditMode.Items.OfType<Telerik.WinControls.UI.RadTileElement>())
            {
                tile.Tag = false;
                EditModeTileMouseLeave(tile, EventArgs.Empty);
            }

            selectedTile.Tag = true;
            foreach (var tile in panoramaEditMode.Items.OfType<Telerik.WinControls.UI.RadTileElement>())
            {
                // Every tile in the panorama already had its Tag set to a bool in the first pass,
                // so this cast does not see other types; the null fallback counts as unselected.
                if ((bool)(tile.Tag ?? false))
                {
                    tile.BackColor = AppTheme.BaseDarker;
                    tile.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
                    tile.BorderColor = AppTheme.PrimaryAccentColor;
                    tile.BorderWidth = 2;
                    tile.DrawBorder = true;
                }
                else
                {
                    tile.BackColor = AppTheme.BaseLighter;
                    tile.BorderWidth = 0;
                    tile.DrawBorder = false;
                }
            }
        }

    }
}
