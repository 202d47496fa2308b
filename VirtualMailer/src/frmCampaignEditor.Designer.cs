using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace VirtualMailer
{
    public partial class frmCampaignEditor : RadForm
    {
        /// <summary>
        /// Initializes all form controls and their properties
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCampaignEditor));
            this.tileEditModeAltText = new Telerik.WinControls.UI.RadTileElement();
            this.txtMessagePlain = new System.Windows.Forms.TextBox();
            this.btnEmailFrom = new Telerik.WinControls.UI.RadButton();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.cboMailAccount = new Telerik.WinControls.UI.RadDropDownList();
            this.btnTo = new Telerik.WinControls.UI.RadButton();
            this.statusStripMain = new Telerik.WinControls.UI.RadStatusStrip();
            this.statusBarMessage = new Telerik.WinControls.UI.RadLabelElement();
            this.progressExecute = new Telerik.WinControls.UI.RadProgressBarElement();
            this.btnExecuteCancel = new Telerik.WinControls.UI.RadButtonElement();
            this.btnMailAccount = new Telerik.WinControls.UI.RadButton();
            this.panelEditMode = new Telerik.WinControls.UI.RadPanel();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.btnExecute = new Telerik.WinControls.UI.RadButton();
            this.panoramaEditMode = new Telerik.WinControls.UI.RadPanorama();
            this.chkAutoGenAltText = new Telerik.WinControls.UI.RadCheckBox();
            this.tileEditModeDesign = new Telerik.WinControls.UI.RadTileElement();
            this.tileEditModeSource = new Telerik.WinControls.UI.RadTileElement();
            this.tileEditModePreview = new Telerik.WinControls.UI.RadTileElement();
            this.panelHTMLDesign = new Telerik.WinControls.UI.RadPanel();
            this.campaignEmailEditor = new VirtualMailer.Controls.CampaignEmailEditor();
            this.comboFileAttachments = new Telerik.WinControls.UI.RadMultiColumnComboBox();
            this.radToggleButtonElement1 = new Telerik.WinControls.UI.RadToggleButtonElement();
            this.radButtonElement1 = new Telerik.WinControls.UI.RadButtonElement();
            this.radButtonElement2 = new Telerik.WinControls.UI.RadButtonElement();
            this.radOffice2007ScreenTipElement1 = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
            this.radOffice2007ScreenTipElement2 = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
            this.radOffice2007ScreenTipElement3 = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
            this.radOffice2007ScreenTipElement4 = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.topCommandBarPanel = new System.Windows.Forms.Panel();
            this.cmdButtonStatistics = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarRowElement = new Telerik.WinControls.UI.CommandBarRowElement();
            this.stripProperties = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdBtnProperties = new Telerik.WinControls.UI.CommandBarButton();
            this.grpBarSeparator2 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarAdvancedSettings = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdSyncTracking = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdSyncBounces = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarSeparator4 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.cmdAdvancedSettings = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarSeparator5 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripReplyOptions = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdCarbonCopy = new Telerik.WinControls.UI.CommandBarToggleButton();
            this.cmdBlindCopy = new Telerik.WinControls.UI.CommandBarToggleButton();
            this.cmdReplyTo = new Telerik.WinControls.UI.CommandBarToggleButton();
            this.grpBarSeparator5 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripRecurrence = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdRecurrence = new Telerik.WinControls.UI.CommandBarToggleButton();
            this.commandBarSeparator1 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripAttach = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdAttach = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarSeparator2 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripTemplates = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdImportTemplate = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdSaveTemplate = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdCheckHTML = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarSeparator3 = new Telerik.WinControls.UI.CommandBarSeparator();
            this.commandBarStripHistory = new Telerik.WinControls.UI.CommandBarStripElement();
            this.cmdHistory = new Telerik.WinControls.UI.CommandBarButton();
            this.cmdBarCampaignEditor = new Telerik.WinControls.UI.RadCommandBar();
            this.radFocusButton = new Telerik.WinControls.UI.RadToggleButton();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.txtMailingLists = new Telerik.WinControls.UI.RadTextBoxControl();
            this.txtMessageFrom = new Telerik.WinControls.UI.RadTextBoxControl();
            this.txtSubject = new Telerik.WinControls.UI.RadTextBoxControl();
            this.btnAttachFile = new Telerik.WinControls.UI.RadButton();
            this.summaryLabel = new Telerik.WinControls.UI.RadLabel();
            this.EditorPanel = new System.Windows.Forms.Panel();
            this.bottomTableLayoutSpacer = new System.Windows.Forms.Panel();
            this.commandBarButton1 = new Telerik.WinControls.UI.CommandBarButton();
            this.commandBarButton2 = new Telerik.WinControls.UI.CommandBarButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnEmailFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboMailAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusStripMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMailAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelEditMode)).BeginInit();
            this.panelEditMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExecute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panoramaEditMode)).BeginInit();
            this.panoramaEditMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoGenAltText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHTMLDesign)).BeginInit();
            this.panelHTMLDesign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFileAttachments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboFileAttachments.EditorControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboFileAttachments.EditorControl.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBarCampaignEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radFocusButton)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailingLists)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMessageFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAttachFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.summaryLabel)).BeginInit();
            this.EditorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tileEditModeAltText
            // 
            this.tileEditModeAltText.AccessibleDescription = "Text Version";
            this.tileEditModeAltText.AccessibleName = "Text Version";
            this.tileEditModeAltText.AutoSize = false;
            this.tileEditModeAltText.Bounds = new System.Drawing.Rectangle(0, 0, 90, 28);
            this.tileEditModeAltText.Column = 3;
            this.tileEditModeAltText.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tileEditModeAltText.Name = "tileEditModeAltText";
            this.tileEditModeAltText.Text = "Text Version";
            this.tileEditModeAltText.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // txtMessagePlain
            // 
            this.txtMessagePlain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessagePlain.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtMessagePlain.Location = new System.Drawing.Point(0, 0);
            this.txtMessagePlain.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtMessagePlain.Multiline = true;
            this.txtMessagePlain.Name = "txtMessagePlain";
            this.txtMessagePlain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessagePlain.Size = new System.Drawing.Size(2062, 852);
            this.txtMessagePlain.TabIndex = 1;
            this.txtMessagePlain.Visible = false;
            // 
            // btnEmailFrom
            // 
            this.btnEmailFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnEmailFrom.Location = new System.Drawing.Point(1056, 5);
            this.btnEmailFrom.Margin = new System.Windows.Forms.Padding(0);
            this.btnEmailFrom.Name = "btnEmailFrom";
            this.btnEmailFrom.Size = new System.Drawing.Size(92, 34);
            this.btnEmailFrom.TabIndex = 17;
            this.btnEmailFrom.Text = "From:";
            this.btnEmailFrom.Click += new System.EventHandler(this.btnEmailFrom_Click);
            // 
            // radLabel2
            // 
            this.radLabel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.radLabel2.AutoSize = false;
            this.radLabel2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel2.Location = new System.Drawing.Point(0, 93);
            this.radLabel2.Margin = new System.Windows.Forms.Padding(0);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(92, 34);
            this.radLabel2.TabIndex = 20;
            this.radLabel2.Text = "Subject:";
            this.radLabel2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboMailAccount
            // 
            this.cboMailAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMailAccount.AutoSize = false;
            this.cboMailAccount.Location = new System.Drawing.Point(110, 49);
            this.cboMailAccount.Margin = new System.Windows.Forms.Padding(0);
            this.cboMailAccount.Name = "cboMailAccount";
            this.cboMailAccount.Size = new System.Drawing.Size(896, 34);
            this.cboMailAccount.TabIndex = 21;
            // 
            // btnTo
            // 
            this.btnTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnTo.Location = new System.Drawing.Point(0, 5);
            this.btnTo.Margin = new System.Windows.Forms.Padding(0);
            this.btnTo.Name = "btnTo";
            this.btnTo.Size = new System.Drawing.Size(92, 34);
            this.btnTo.TabIndex = 17;
            this.btnTo.Text = "To:";
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
            // 
            // statusStripMain
            // 
            this.statusStripMain.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.statusBarMessage,
            this.progressExecute,
            this.btnExecuteCancel});
            this.statusStripMain.Location = new System.Drawing.Point(0, 1144);
            this.statusStripMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(2062, 32);
            this.statusStripMain.TabIndex = 22;
            this.statusStripMain.Text = "radStatusStrip1";
            // 
            // statusBarMessage
            // 
            this.statusBarMessage.AutoSize = true;
            this.statusBarMessage.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.statusBarMessage.Name = "statusBarMessage";
            this.statusStripMain.SetSpring(this.statusBarMessage, true);
            this.statusBarMessage.Text = "";
            this.statusBarMessage.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusBarMessage.TextWrap = true;
            this.statusBarMessage.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // progressExecute
            // 
            this.progressExecute.AutoSize = false;
            this.progressExecute.Bounds = new System.Drawing.Rectangle(0, 0, 250, 18);
            this.progressExecute.Name = "progressExecute";
            this.progressExecute.SeparatorColor1 = System.Drawing.Color.White;
            this.progressExecute.SeparatorColor2 = System.Drawing.Color.White;
            this.progressExecute.SeparatorColor3 = System.Drawing.Color.White;
            this.progressExecute.SeparatorColor4 = System.Drawing.Color.White;
            this.progressExecute.SeparatorGradientAngle = 0;
            this.progressExecute.SeparatorGradientPercentage1 = 0.4F;
            this.progressExecute.SeparatorGradientPercentage2 = 0.6F;
            this.progressExecute.SeparatorNumberOfColors = 2;
            this.statusStripMain.SetSpring(this.progressExecute, false);
            this.progressExecute.StepWidth = 14;
            this.progressExecute.SweepAngle = 90;
            this.progressExecute.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // btnExecuteCancel
            // 
            this.btnExecuteCancel.AccessibleDescription = "Cancel";
            this.btnExecuteCancel.AccessibleName = "Cancel";
            this.btnExecuteCancel.AutoSize = false;
            this.btnExecuteCancel.Bounds = new System.Drawing.Rectangle(0, 0, 75, 18);
            this.btnExecuteCancel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.btnExecuteCancel.Name = "btnExecuteCancel";
            this.statusStripMain.SetSpring(this.btnExecuteCancel, false);
            this.btnExecuteCancel.Text = "Cancel";
            this.btnExecuteCancel.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            this.btnExecuteCancel.Click += new System.EventHandler(this.btnExecuteCancel_Click);
            // 
            // btnMailAccount
            // 
            this.btnMailAccount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnMailAccount.Location = new System.Drawing.Point(0, 49);
            this.btnMailAccount.Margin = new System.Windows.Forms.Padding(0);
            this.btnMailAccount.Name = "btnNewMailAccount";
            this.btnMailAccount.Size = new System.Drawing.Size(92, 34);
            this.btnMailAccount.TabIndex = 17;
            this.btnMailAccount.Text = "Account:";
            this.btnMailAccount.Click += new System.EventHandler(this.btnNewMailAccount_Click);
            // 
            // panelEditMode
            // 
            this.panelEditMode.Controls.Add(this.btnSave);
            this.panelEditMode.Controls.Add(this.btnExecute);
            this.panelEditMode.Controls.Add(this.panoramaEditMode);
            this.panelEditMode.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelEditMode.Location = new System.Drawing.Point(0, 1079);
            this.panelEditMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEditMode.Name = "panelEditMode";
            this.panelEditMode.Size = new System.Drawing.Size(2062, 65);
            this.panelEditMode.TabIndex = 30;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelEditMode.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(1642, 15);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(190, 37);
            this.btnSave.TabIndex = 31;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExecute.Location = new System.Drawing.Point(1850, 15);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(190, 37);
            this.btnExecute.TabIndex = 30;
            this.btnExecute.Text = "Execute Campaign";
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // panoramaEditMode
            // 
            this.panoramaEditMode.AllowDragDrop = false;
            this.panoramaEditMode.BackColor = System.Drawing.Color.Transparent;
            this.panoramaEditMode.Controls.Add(this.chkAutoGenAltText);
            this.panoramaEditMode.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.tileEditModeDesign,
            this.tileEditModeSource,
            this.tileEditModePreview,
            this.tileEditModeAltText});
            this.panoramaEditMode.Location = new System.Drawing.Point(4, 5);
            this.panoramaEditMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panoramaEditMode.Name = "panoramaEditMode";
            this.panoramaEditMode.Size = new System.Drawing.Size(1139, 60);
            this.panoramaEditMode.TabIndex = 29;
            this.panoramaEditMode.Text = "radPanorama1";
            ((Telerik.WinControls.UI.RadPanoramaElement)(this.panoramaEditMode.GetChildAt(0))).DrawFill = false;
            // 
            // chkAutoGenAltText
            // 
            this.chkAutoGenAltText.Location = new System.Drawing.Point(646, 16);
            this.chkAutoGenAltText.Name = "chkAutoGenAltText";
            this.chkAutoGenAltText.Size = new System.Drawing.Size(398, 26);
            this.chkAutoGenAltText.TabIndex = 0;
            this.chkAutoGenAltText.Text = "Auto generate alternative text for HTML messages";
            // 
            // tileEditModeDesign
            // 
            this.tileEditModeDesign.AccessibleDescription = "Design";
            this.tileEditModeDesign.AccessibleName = "Design";
            this.tileEditModeDesign.AutoSize = false;
            this.tileEditModeDesign.Bounds = new System.Drawing.Rectangle(0, 0, 90, 28);
            this.tileEditModeDesign.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tileEditModeDesign.Name = "tileEditModeDesign";
            this.tileEditModeDesign.Text = "Design";
            this.tileEditModeDesign.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileEditModeSource
            // 
            this.tileEditModeSource.AccessibleDescription = "Source";
            this.tileEditModeSource.AccessibleName = "Source";
            this.tileEditModeSource.AutoSize = false;
            this.tileEditModeSource.Bounds = new System.Drawing.Rectangle(0, 0, 90, 28);
            this.tileEditModeSource.Column = 1;
            this.tileEditModeSource.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tileEditModeSource.Name = "tileEditModeSource";
            this.tileEditModeSource.Text = "Source";
            this.tileEditModeSource.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // tileEditModePreview
            // 
            this.tileEditModePreview.AccessibleDescription = "Preview";
            this.tileEditModePreview.AccessibleName = "Preview";
            this.tileEditModePreview.AutoSize = false;
            this.tileEditModePreview.Bounds = new System.Drawing.Rectangle(0, 0, 90, 28);
            this.tileEditModePreview.Column = 2;
            this.tileEditModePreview.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tileEditModePreview.Name = "tileEditModePreview";
            this.tileEditModePreview.Text = "Preview";
            this.tileEditModePreview.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // panelHTMLDesign
            // 
            this.panelHTMLDesign.Controls.Add(this.campaignEmailEditor);
            this.panelHTMLDesign.Controls.Add(this.txtMessagePlain);
            this.panelHTMLDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHTMLDesign.Location = new System.Drawing.Point(0, 0);
            this.panelHTMLDesign.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelHTMLDesign.Name = "panelHTMLDesign";
            this.panelHTMLDesign.Size = new System.Drawing.Size(2062, 852);
            this.panelHTMLDesign.TabIndex = 31;
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.panelHTMLDesign.GetChildAt(0).GetChildAt(0))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelHTMLDesign.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // campaignEmailEditor
            // 
            this.campaignEmailEditor.AltText = "";
            this.campaignEmailEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.campaignEmailEditor.HtmlContent = "";
            this.campaignEmailEditor.Location = new System.Drawing.Point(0, 0);
            this.campaignEmailEditor.Margin = new System.Windows.Forms.Padding(0);
            this.campaignEmailEditor.Name = "campaignEmailEditor";
            this.campaignEmailEditor.Size = new System.Drawing.Size(2062, 852);
            this.campaignEmailEditor.TabIndex = 0;
            // 
            // comboFileAttachments
            // 
            this.comboFileAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.comboFileAttachments.EditorControl.BackColor = System.Drawing.SystemColors.Window;
            this.comboFileAttachments.EditorControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboFileAttachments.EditorControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboFileAttachments.EditorControl.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.comboFileAttachments.EditorControl.MasterTemplate.AllowAddNewRow = false;
            this.comboFileAttachments.EditorControl.MasterTemplate.AllowCellContextMenu = false;
            this.comboFileAttachments.EditorControl.MasterTemplate.AllowColumnChooser = false;
            this.comboFileAttachments.EditorControl.MasterTemplate.EnableGrouping = false;
            this.comboFileAttachments.EditorControl.MasterTemplate.ShowFilteringRow = false;
            this.comboFileAttachments.EditorControl.Name = "NestedRadGridView";
            this.comboFileAttachments.EditorControl.ReadOnly = true;
            this.comboFileAttachments.EditorControl.ShowGroupPanel = false;
            this.comboFileAttachments.EditorControl.Size = new System.Drawing.Size(240, 150);
            this.comboFileAttachments.EditorControl.TabIndex = 0;
            this.comboFileAttachments.EditorControl.CommandCellClick += new Telerik.WinControls.UI.CommandCellClickEventHandler(this.comboFileAttachments_EditorControl_CommandCellClick);
            this.comboFileAttachments.Location = new System.Drawing.Point(1166, 49);
            this.comboFileAttachments.Margin = new System.Windows.Forms.Padding(0);
            this.comboFileAttachments.Name = "comboFileAttachments";
            this.comboFileAttachments.Size = new System.Drawing.Size(896, 34);
            this.comboFileAttachments.TabIndex = 22;
            this.comboFileAttachments.TabStop = false;
            // 
            // radToggleButtonElement1
            // 
            this.radToggleButtonElement1.AccessibleDescription = "Normal";
            this.radToggleButtonElement1.AccessibleName = "Normal";
            this.radToggleButtonElement1.Name = "radToggleButtonElement1";
            this.radToggleButtonElement1.Text = "Normal";
            this.radToggleButtonElement1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radButtonElement1
            // 
            this.radButtonElement1.AccessibleDescription = "Properties";
            this.radButtonElement1.AccessibleName = "Properties";
            this.radButtonElement1.Name = "radButtonElement1";
            this.radButtonElement1.Text = "Properties";
            this.radButtonElement1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radButtonElement2
            // 
            this.radButtonElement2.AccessibleDescription = "Properties";
            this.radButtonElement2.AccessibleName = "Properties";
            this.radButtonElement2.Name = "radButtonElement2";
            this.radButtonElement2.Text = "Properties";
            this.radButtonElement2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radOffice2007ScreenTipElement1
            // 
            this.radOffice2007ScreenTipElement1.Description = "Override this property and provide custom screentip template description in Design" +
    "Time.";
            this.radOffice2007ScreenTipElement1.Name = "radOffice2007ScreenTipElement1";
            this.radOffice2007ScreenTipElement1.TemplateType = null;
            this.radOffice2007ScreenTipElement1.TipSize = new System.Drawing.Size(210, 50);
            this.radOffice2007ScreenTipElement1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radOffice2007ScreenTipElement2
            // 
            this.radOffice2007ScreenTipElement2.Description = "Override this property and provide custom screentip template description in Design" +
    "Time.";
            this.radOffice2007ScreenTipElement2.Name = "radOffice2007ScreenTipElement2";
            this.radOffice2007ScreenTipElement2.TemplateType = null;
            this.radOffice2007ScreenTipElement2.TipSize = new System.Drawing.Size(210, 50);
            this.radOffice2007ScreenTipElement2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radOffice2007ScreenTipElement3
            // 
            this.radOffice2007ScreenTipElement3.Description = "Override this property and provide custom screentip template description in Design" +
    "Time.";
            this.radOffice2007ScreenTipElement3.Name = "radOffice2007ScreenTipElement3";
            this.radOffice2007ScreenTipElement3.TemplateType = null;
            this.radOffice2007ScreenTipElement3.TipSize = new System.Drawing.Size(210, 50);
            this.radOffice2007ScreenTipElement3.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radOffice2007ScreenTipElement4
            // 
            this.radOffice2007ScreenTipElement4.Description = "Override this property and provide custom screentip template description in Design" +
    "Time.";
            this.radOffice2007ScreenTipElement4.Name = "radOffice2007ScreenTipElement4";
            this.radOffice2007ScreenTipElement4.TemplateType = null;
            this.radOffice2007ScreenTipElement4.TipSize = new System.Drawing.Size(210, 50);
            this.radOffice2007ScreenTipElement4.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(236, 12);
            this.progressBar1.TabIndex = 0;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(25, 20);
            this.toolStripButton1.Text = "toolStripButton1";
            // 
            // topCommandBarPanel
            // 
            this.topCommandBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topCommandBarPanel.Location = new System.Drawing.Point(0, 80);
            this.topCommandBarPanel.Name = "topCommandBarPanel";
            this.topCommandBarPanel.Size = new System.Drawing.Size(2062, 5);
            this.topCommandBarPanel.TabIndex = 33;
            // 
            // cmdButtonStatistics
            // 
            this.cmdButtonStatistics.AccessibleDescription = "Statistics";
            this.cmdButtonStatistics.AccessibleName = "Statistics";
            this.cmdButtonStatistics.DisplayName = "commandBarButton4";
            this.cmdButtonStatistics.DrawText = true;
            this.cmdButtonStatistics.Image = null;
            this.cmdButtonStatistics.MinSize = new System.Drawing.Size(65, 80);
            this.cmdButtonStatistics.Name = "cmdButtonStatistics";
            this.cmdButtonStatistics.Padding = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.cmdButtonStatistics.Text = "Statistics";
            this.cmdButtonStatistics.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdButtonStatistics.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdButtonStatistics.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarRowElement
            // 
            this.commandBarRowElement.MaxSize = new System.Drawing.Size(0, 80);
            this.commandBarRowElement.MinSize = new System.Drawing.Size(25, 25);
            this.commandBarRowElement.Strips.AddRange(new Telerik.WinControls.UI.CommandBarStripElement[] {
            this.stripProperties,
            this.commandBarAdvancedSettings,
            this.commandBarStripReplyOptions,
            this.commandBarStripRecurrence,
            this.commandBarStripAttach,
            this.commandBarStripTemplates,
            this.commandBarStripHistory});
            this.commandBarRowElement.Text = "";
            // 
            // stripProperties
            // 
            this.stripProperties.DisplayName = "commandBarStripElement1";
            this.stripProperties.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdBtnProperties,
            this.grpBarSeparator2});
            this.stripProperties.MaxSize = new System.Drawing.Size(0, 0);
            this.stripProperties.MinSize = new System.Drawing.Size(30, 70);
            this.stripProperties.Name = "commandBarStripElement1";
            // 
            // cmdBtnProperties
            // 
            this.cmdBtnProperties.AccessibleDescription = "Properties";
            this.cmdBtnProperties.AccessibleName = "Properties";
            this.cmdBtnProperties.BorderBottomWidth = 0F;
            this.cmdBtnProperties.BorderWidth = 0F;
            this.cmdBtnProperties.ClipDrawing = true;
            this.cmdBtnProperties.ClipText = true;
            this.cmdBtnProperties.DisplayName = "commandBarButton4";
            this.cmdBtnProperties.DrawText = false;
            this.cmdBtnProperties.Image = ((System.Drawing.Image)(resources.GetObject("cmdBtnProperties.Image")));
            this.cmdBtnProperties.MinSize = new System.Drawing.Size(50, 80);
            this.cmdBtnProperties.Name = "cmdBtnProperties";
            this.cmdBtnProperties.Padding = new System.Windows.Forms.Padding(0);
            this.cmdBtnProperties.Text = "";
            this.cmdBtnProperties.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBtnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdBtnProperties.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdBtnProperties.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // grpBarSeparator2
            // 
            this.grpBarSeparator2.AccessibleDescription = "commandBarSeparator2";
            this.grpBarSeparator2.AccessibleName = "commandBarSeparator2";
            this.grpBarSeparator2.DisplayName = "commandBarSeparator2";
            this.grpBarSeparator2.Name = "grpBarSeparator2";
            this.grpBarSeparator2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.grpBarSeparator2.VisibleInOverflowMenu = false;
            // 
            // commandBarAdvancedSettings
            // 
            this.commandBarAdvancedSettings.DisplayName = "commandBarAdvancedSettings";
            this.commandBarAdvancedSettings.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdSyncTracking,
            this.cmdSyncBounces,
            this.commandBarSeparator4,
            this.cmdAdvancedSettings,
            this.commandBarSeparator5});
            this.commandBarAdvancedSettings.Name = "commandBarStripElement1";
            // 
            // cmdSyncTracking
            // 
            this.cmdSyncTracking.AccessibleDescription = "commandBarButton3";
            this.cmdSyncTracking.AccessibleName = "commandBarButton3";
            this.cmdSyncTracking.DisplayName = "commandBarButton3";
            this.cmdSyncTracking.Image = ((System.Drawing.Image)(resources.GetObject("cmdSyncTracking.Image")));
            this.cmdSyncTracking.MinSize = new System.Drawing.Size(55, 80);
            this.cmdSyncTracking.Name = "cmdSyncTracking";
            this.cmdSyncTracking.Text = "commandBarButton3";
            this.cmdSyncTracking.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdSyncTracking.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // cmdSyncBounces
            // 
            this.cmdSyncBounces.AccessibleDescription = "commandBarButtonBounce";
            this.cmdSyncBounces.AccessibleName = "commandBarButtonBounce";
            this.cmdSyncBounces.DisplayName = "commandBarButtonBounce";
            this.cmdSyncBounces.Image = ((System.Drawing.Image)(resources.GetObject("cmdSyncBounces.Image")));
            this.cmdSyncBounces.MinSize = new System.Drawing.Size(55, 80);
            this.cmdSyncBounces.Name = "cmdSyncBounces";
            this.cmdSyncBounces.Text = "commandBarButtonBounce";
            this.cmdSyncBounces.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdSyncBounces.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // commandBarSeparator4
            // 
            this.commandBarSeparator4.AccessibleDescription = "commandBarSeparator4";
            this.commandBarSeparator4.AccessibleName = "commandBarSeparator4";
            this.commandBarSeparator4.DisplayName = "commandBarSeparator4";
            this.commandBarSeparator4.Name = "commandBarSeparator4";
            this.commandBarSeparator4.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.commandBarSeparator4.VisibleInOverflowMenu = false;
            // 
            // cmdAdvancedSettings
            // 
            this.cmdAdvancedSettings.AccessibleDescription = "commandBarButton2";
            this.cmdAdvancedSettings.AccessibleName = "commandBarButton2";
            this.cmdAdvancedSettings.DisplayName = "commandBarButton2";
            this.cmdAdvancedSettings.Image = ((System.Drawing.Image)(resources.GetObject("cmdAdvancedSettings.Image")));
            this.cmdAdvancedSettings.MinSize = new System.Drawing.Size(55, 80);
            this.cmdAdvancedSettings.Name = "cmdAdvancedSettings";
            this.cmdAdvancedSettings.Text = "commandBarButton2";
            this.cmdAdvancedSettings.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdAdvancedSettings.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // commandBarSeparator5
            // 
            this.commandBarSeparator5.AccessibleDescription = "commandBarSeparator5";
            this.commandBarSeparator5.AccessibleName = "commandBarSeparator5";
            this.commandBarSeparator5.DisplayName = "commandBarSeparator5";
            this.commandBarSeparator5.Name = "commandBarSeparator5";
            this.commandBarSeparator5.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.commandBarSeparator5.VisibleInOverflowMenu = false;
            // 
            // commandBarStripReplyOptions
            // 
            this.commandBarStripReplyOptions.DisplayName = "commandBarStripReplyOptions";
            this.commandBarStripReplyOptions.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdCarbonCopy,
            this.cmdBlindCopy,
            this.cmdReplyTo,
            this.grpBarSeparator5});
            this.commandBarStripReplyOptions.Name = "commandBarStripReplyOptions";
            // 
            // cmdCarbonCopy
            // 
            this.cmdCarbonCopy.AccessibleDescription = "CC";
            this.cmdCarbonCopy.AccessibleName = "CC";
            this.cmdCarbonCopy.DisplayName = "cmdCarbonCopy";
            this.cmdCarbonCopy.DrawText = true;
            this.cmdCarbonCopy.Image = ((System.Drawing.Image)(resources.GetObject("cmdCarbonCopy.Image")));
            this.cmdCarbonCopy.MinSize = new System.Drawing.Size(50, 80);
            this.cmdCarbonCopy.Name = "cmdCarbonCopy";
            this.cmdCarbonCopy.Padding = new System.Windows.Forms.Padding(0);
            this.cmdCarbonCopy.Text = "";
            this.cmdCarbonCopy.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCarbonCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdCarbonCopy.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // cmdBlindCopy
            // 
            this.cmdBlindCopy.AccessibleDescription = "BCC";
            this.cmdBlindCopy.AccessibleName = "BCC";
            this.cmdBlindCopy.DisplayName = "cmdBlindCopy";
            this.cmdBlindCopy.DrawText = true;
            this.cmdBlindCopy.Image = ((System.Drawing.Image)(resources.GetObject("cmdBlindCopy.Image")));
            this.cmdBlindCopy.MinSize = new System.Drawing.Size(50, 80);
            this.cmdBlindCopy.Name = "cmdBlindCopy";
            this.cmdBlindCopy.Padding = new System.Windows.Forms.Padding(0);
            this.cmdBlindCopy.Text = "";
            this.cmdBlindCopy.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdBlindCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdBlindCopy.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // cmdReplyTo
            // 
            this.cmdReplyTo.AccessibleDescription = "Reply To";
            this.cmdReplyTo.AccessibleName = "Reply To";
            this.cmdReplyTo.DisplayName = "cmdReplyTo";
            this.cmdReplyTo.DrawText = true;
            this.cmdReplyTo.Image = ((System.Drawing.Image)(resources.GetObject("cmdReplyTo.Image")));
            this.cmdReplyTo.MinSize = new System.Drawing.Size(50, 80);
            this.cmdReplyTo.Name = "cmdReplyTo";
            this.cmdReplyTo.Padding = new System.Windows.Forms.Padding(0);
            this.cmdReplyTo.Text = "";
            this.cmdReplyTo.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdReplyTo.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdReplyTo.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // grpBarSeparator5
            // 
            this.grpBarSeparator5.AccessibleDescription = "commandBarSeparator5";
            this.grpBarSeparator5.AccessibleName = "commandBarSeparator5";
            this.grpBarSeparator5.DisplayName = "commandBarSeparator5";
            this.grpBarSeparator5.Name = "grpBarSeparator5";
            this.grpBarSeparator5.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.grpBarSeparator5.VisibleInOverflowMenu = false;
            // 
            // commandBarStripRecurrence
            // 
            this.commandBarStripRecurrence.DisplayName = "commandBarStripElement5";
            this.commandBarStripRecurrence.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdRecurrence,
            this.commandBarSeparator1});
            this.commandBarStripRecurrence.MinSize = new System.Drawing.Size(30, 70);
            this.commandBarStripRecurrence.Name = "commandBarStripElement5";
            // 
            // cmdRecurrence
            // 
            this.cmdRecurrence.AccessibleDescription = "Recurrence";
            this.cmdRecurrence.AccessibleName = "Recurrence";
            this.cmdRecurrence.DisplayName = "cmdRecurrence";
            this.cmdRecurrence.DrawText = true;
            this.cmdRecurrence.Image = global::VirtualMailer.Properties.Resources.RibbonRecurrence32;
            this.cmdRecurrence.MinSize = new System.Drawing.Size(60, 80);
            this.cmdRecurrence.Name = "cmdRecurrence";
            this.cmdRecurrence.Padding = new System.Windows.Forms.Padding(0);
            this.cmdRecurrence.Text = "";
            this.cmdRecurrence.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdRecurrence.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdRecurrence.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarSeparator1
            // 
            this.commandBarSeparator1.AccessibleDescription = "commandBarSeparator1";
            this.commandBarSeparator1.AccessibleName = "commandBarSeparator1";
            this.commandBarSeparator1.DisplayName = "commandBarSeparator1";
            this.commandBarSeparator1.Name = "commandBarSeparator1";
            this.commandBarSeparator1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.commandBarSeparator1.VisibleInOverflowMenu = false;
            // 
            // commandBarStripAttach
            // 
            this.commandBarStripAttach.DisplayName = "commandBarStripAttach";
            this.commandBarStripAttach.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdAttach,
            this.commandBarSeparator2});
            this.commandBarStripAttach.MinSize = new System.Drawing.Size(30, 70);
            this.commandBarStripAttach.Name = "commandBarStripAttach";
            this.commandBarStripAttach.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // cmdAttach
            // 
            this.cmdAttach.AccessibleDescription = "Attach";
            this.cmdAttach.AccessibleName = "Attach";
            this.cmdAttach.DisplayName = "cmdAttach";
            this.cmdAttach.DrawText = true;
            this.cmdAttach.Image = ((System.Drawing.Image)(resources.GetObject("cmdAttach.Image")));
            this.cmdAttach.MinSize = new System.Drawing.Size(50, 80);
            this.cmdAttach.Name = "cmdAttach";
            this.cmdAttach.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.cmdAttach.Text = "";
            this.cmdAttach.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdAttach.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdAttach.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdAttach.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // commandBarSeparator2
            // 
            this.commandBarSeparator2.DisplayName = "commandBarSeparator2";
            this.commandBarSeparator2.Name = "commandBarSeparator2";
            this.commandBarSeparator2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.commandBarSeparator2.VisibleInOverflowMenu = false;
            // 
            // commandBarStripTemplates
            // 
            this.commandBarStripTemplates.DisplayName = "commandBarStripTemplates";
            this.commandBarStripTemplates.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdImportTemplate,
            this.cmdSaveTemplate,
            this.cmdCheckHTML,
            this.commandBarSeparator3});
            this.commandBarStripTemplates.MinSize = new System.Drawing.Size(30, 70);
            this.commandBarStripTemplates.Name = "commandBarStripTemplates";
            // 
            // cmdImportTemplate
            // 
            this.cmdImportTemplate.AccessibleDescription = "Import Template";
            this.cmdImportTemplate.AccessibleName = "Import Template";
            this.cmdImportTemplate.DisplayName = "cmdImportTemplate";
            this.cmdImportTemplate.DrawText = true;
            this.cmdImportTemplate.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportTemplate.Image")));
            this.cmdImportTemplate.MinSize = new System.Drawing.Size(60, 80);
            this.cmdImportTemplate.Name = "cmdImportTemplate";
            this.cmdImportTemplate.Padding = new System.Windows.Forms.Padding(0);
            this.cmdImportTemplate.Text = "";
            this.cmdImportTemplate.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdImportTemplate.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdImportTemplate.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdImportTemplate.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // cmdSaveTemplate
            // 
            this.cmdSaveTemplate.AccessibleDescription = "Save as Template";
            this.cmdSaveTemplate.AccessibleName = "Save as Template";
            this.cmdSaveTemplate.DisplayName = "cmdSaveTemplate";
            this.cmdSaveTemplate.DrawText = true;
            this.cmdSaveTemplate.Image = ((System.Drawing.Image)(resources.GetObject("cmdSaveTemplate.Image")));
            this.cmdSaveTemplate.MinSize = new System.Drawing.Size(60, 80);
            this.cmdSaveTemplate.Name = "cmdSaveTemplate";
            this.cmdSaveTemplate.Padding = new System.Windows.Forms.Padding(0);
            this.cmdSaveTemplate.Text = "";
            this.cmdSaveTemplate.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdSaveTemplate.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdSaveTemplate.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdSaveTemplate.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // cmdCheckHTML
            // 
            this.cmdCheckHTML.DisplayName = "commandBarButton3";
            this.cmdCheckHTML.Image = ((System.Drawing.Image)(resources.GetObject("cmdCheckHTML.Image")));
            this.cmdCheckHTML.MinSize = new System.Drawing.Size(55, 80);
            this.cmdCheckHTML.Name = "cmdCheckHTML";
            this.cmdCheckHTML.Text = "";
            this.cmdCheckHTML.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdCheckHTML.Click += new System.EventHandler(this.MessageBarActions);
            // 
            // commandBarSeparator3
            // 
            this.commandBarSeparator3.AccessibleDescription = "commandBarSeparator3";
            this.commandBarSeparator3.AccessibleName = "commandBarSeparator3";
            this.commandBarSeparator3.DisplayName = "commandBarSeparator3";
            this.commandBarSeparator3.Name = "commandBarSeparator3";
            this.commandBarSeparator3.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.commandBarSeparator3.VisibleInOverflowMenu = false;
            // 
            // commandBarStripHistory
            // 
            this.commandBarStripHistory.DisplayName = "commandBarStripHistory";
            this.commandBarStripHistory.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.cmdHistory});
            this.commandBarStripHistory.MinSize = new System.Drawing.Size(30, 70);
            this.commandBarStripHistory.Name = "commandBarStripHistory";
            // 
            // cmdHistory
            // 
            this.cmdHistory.AccessibleDescription = "History";
            this.cmdHistory.AccessibleName = "History";
            this.cmdHistory.DisplayName = "cmdHistory";
            this.cmdHistory.DrawText = true;
            this.cmdHistory.Image = ((System.Drawing.Image)(resources.GetObject("cmdHistory.Image")));
            this.cmdHistory.MinSize = new System.Drawing.Size(55, 80);
            this.cmdHistory.Name = "cmdHistory";
            this.cmdHistory.Padding = new System.Windows.Forms.Padding(0);
            this.cmdHistory.Text = "";
            this.cmdHistory.TextAlignment = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHistory.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.cmdHistory.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.cmdHistory.Click += new System.EventHandler(this.btnHistory_Click);
            // 
            // cmdBarCampaignEditor
            // 
            this.cmdBarCampaignEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmdBarCampaignEditor.ImageScalingSize = new System.Drawing.Size(36, 36);
            this.cmdBarCampaignEditor.Location = new System.Drawing.Point(0, 0);
            this.cmdBarCampaignEditor.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.cmdBarCampaignEditor.Name = "cmdBarCampaignEditor";
            this.cmdBarCampaignEditor.Rows.AddRange(new Telerik.WinControls.UI.CommandBarRowElement[] {
            this.commandBarRowElement});
            this.cmdBarCampaignEditor.Size = new System.Drawing.Size(2062, 80);
            this.cmdBarCampaignEditor.TabIndex = 32;
            this.cmdBarCampaignEditor.Text = "radCommandBar1";
            // 
            // radFocusButton
            // 
            this.radFocusButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radFocusButton.Location = new System.Drawing.Point(1930, 12);
            this.radFocusButton.Name = "radFocusButton";
            this.radFocusButton.Size = new System.Drawing.Size(92, 32);
            this.radFocusButton.TabIndex = 18;
            this.radFocusButton.Text = "Focus";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 5;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.cboMailAccount, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.radLabel2, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.btnMailAccount, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.comboFileAttachments, 4, 1);
            this.tableLayoutPanel.Controls.Add(this.btnTo, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.btnEmailFrom, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.txtMailingLists, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.txtMessageFrom, 4, 0);
            this.tableLayoutPanel.Controls.Add(this.txtSubject, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.btnAttachFile, 3, 1);
            this.tableLayoutPanel.Controls.Add(this.summaryLabel, 3, 2);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 85);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(2062, 132);
            this.tableLayoutPanel.TabIndex = 34;
            // 
            // txtMailingLists
            // 
            this.txtMailingLists.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMailingLists.Location = new System.Drawing.Point(110, 5);
            this.txtMailingLists.Margin = new System.Windows.Forms.Padding(0);
            this.txtMailingLists.Name = "txtMailingLists";
            this.txtMailingLists.Size = new System.Drawing.Size(896, 34);
            this.txtMailingLists.TabIndex = 23;
            // 
            // txtMessageFrom
            // 
            this.txtMessageFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessageFrom.Location = new System.Drawing.Point(1166, 5);
            this.txtMessageFrom.Margin = new System.Windows.Forms.Padding(0);
            this.txtMessageFrom.Name = "txtMessageFrom";
            this.txtMessageFrom.Size = new System.Drawing.Size(896, 34);
            this.txtMessageFrom.TabIndex = 24;
            // 
            // txtSubject
            // 
            this.txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSubject.Location = new System.Drawing.Point(110, 93);
            this.txtSubject.Margin = new System.Windows.Forms.Padding(0);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(896, 34);
            this.txtSubject.TabIndex = 25;
            // 
            // btnAttachFile
            // 
            this.btnAttachFile.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnAttachFile.Location = new System.Drawing.Point(1056, 49);
            this.btnAttachFile.Margin = new System.Windows.Forms.Padding(0);
            this.btnAttachFile.Name = "btnAttachFile";
            this.btnAttachFile.Size = new System.Drawing.Size(92, 34);
            this.btnAttachFile.TabIndex = 17;
            this.btnAttachFile.Text = "File:";
            this.btnAttachFile.Click += new System.EventHandler(this.btnAttachFile_Click);
            // 
            // summaryLabel
            // 
            this.summaryLabel.AutoSize = false;
            this.tableLayoutPanel.SetColumnSpan(this.summaryLabel, 2);
            this.summaryLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.summaryLabel.Location = new System.Drawing.Point(1059, 91);
            this.summaryLabel.Name = "summaryLabel";
            this.summaryLabel.Size = new System.Drawing.Size(1000, 38);
            this.summaryLabel.TabIndex = 26;
            this.summaryLabel.Text = "summaryLabel";
            this.summaryLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditorPanel
            // 
            this.EditorPanel.Controls.Add(this.panelHTMLDesign);
            this.EditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditorPanel.Location = new System.Drawing.Point(0, 227);
            this.EditorPanel.Name = "EditorPanel";
            this.EditorPanel.Size = new System.Drawing.Size(2062, 852);
            this.EditorPanel.TabIndex = 36;
            // 
            // bottomTableLayoutSpacer
            // 
            this.bottomTableLayoutSpacer.Dock = System.Windows.Forms.DockStyle.Top;
            this.bottomTableLayoutSpacer.Location = new System.Drawing.Point(0, 217);
            this.bottomTableLayoutSpacer.Name = "bottomTableLayoutSpacer";
            this.bottomTableLayoutSpacer.Size = new System.Drawing.Size(2062, 10);
            this.bottomTableLayoutSpacer.TabIndex = 34;
            // 
            // commandBarButton1
            // 
            this.commandBarButton1.DisplayName = "commandBarButton1";
            this.commandBarButton1.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButton1.Image")));
            this.commandBarButton1.MinSize = new System.Drawing.Size(60, 80);
            this.commandBarButton1.Name = "commandBarButton1";
            this.commandBarButton1.Text = "";
            this.commandBarButton1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // commandBarButton2
            // 
            this.commandBarButton2.DisplayName = "commandBarButton1";
            this.commandBarButton2.Image = ((System.Drawing.Image)(resources.GetObject("commandBarButton2.Image")));
            this.commandBarButton2.MinSize = new System.Drawing.Size(55, 80);
            this.commandBarButton2.Name = "commandBarButton2";
            this.commandBarButton2.Padding = new System.Windows.Forms.Padding(0);
            this.commandBarButton2.Text = "";
            this.commandBarButton2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.commandBarButton2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // frmCampaignEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2062, 1176);
            this.Controls.Add(this.radFocusButton);
            this.Controls.Add(this.EditorPanel);
            this.Controls.Add(this.bottomTableLayoutSpacer);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.topCommandBarPanel);
            this.Controls.Add(this.cmdBarCampaignEditor);
            this.Controls.Add(this.panelEditMode);
            this.Controls.Add(this.statusStripMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmCampaignEditor";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "radRibbonBar1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCampaignEditor_FormClosing);
            this.Load += new System.EventHandler(this.frmCampaignEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.btnEmailFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboMailAccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusStripMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMailAccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelEditMode)).EndInit();
            this.panelEditMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExecute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panoramaEditMode)).EndInit();
            this.panoramaEditMode.ResumeLayout(false);
            this.panoramaEditMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoGenAltText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelHTMLDesign)).EndInit();
            this.panelHTMLDesign.ResumeLayout(false);
            this.panelHTMLDesign.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFileAttachments.EditorControl.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboFileAttachments.EditorControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboFileAttachments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBarCampaignEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radFocusButton)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtMailingLists)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMessageFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAttachFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.summaryLabel)).EndInit();
            this.EditorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
