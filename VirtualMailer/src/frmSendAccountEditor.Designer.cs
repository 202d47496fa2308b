namespace VirtualMailer
{
    partial class frmSendAccountEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSendAccountEditor));
            this.panelTop = new Telerik.WinControls.UI.RadPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtAccountName = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabelAccountName = new Telerik.WinControls.UI.RadLabel();
            this.labelPickup = new Telerik.WinControls.UI.RadLabel();
            this.txtSMTPServer = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.txtSMTPAuthUser = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel5 = new Telerik.WinControls.UI.RadLabel();
            this.txtSMTPAuthPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel6 = new Telerik.WinControls.UI.RadLabel();
            this.txtSMTPAuthDisplayName = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabelSMTPAuthDisplayName = new Telerik.WinControls.UI.RadLabel();
            this.radLabel7 = new Telerik.WinControls.UI.RadLabel();
            this.cboSMTPAccountType = new Telerik.WinControls.UI.RadDropDownList();
            this.chkSMTPRequiresAuthentication = new Telerik.WinControls.UI.RadCheckBox();
            this.cboEncryptionType = new Telerik.WinControls.UI.RadDropDownList();
            this.radLabel10 = new Telerik.WinControls.UI.RadLabel();
            this.txtSMTPPort = new Telerik.WinControls.UI.RadMaskedEditBox();
            this.btnMoreSettings = new Telerik.WinControls.UI.RadButton();
            this.btnBounceSettings = new Telerik.WinControls.UI.RadButton();
            this.btnTest = new Telerik.WinControls.UI.RadButton();
            this.spinSessionMessagePer = new Telerik.WinControls.UI.RadSpinEditor();
            this.spinSessionSecondsBetween = new Telerik.WinControls.UI.RadSpinEditor();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel11 = new Telerik.WinControls.UI.RadLabel();
            this.txtPickupDirectory = new Telerik.WinControls.UI.RadTextBoxControl();
            this.btnPickup = new Telerik.WinControls.UI.RadButton();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.smtpProgressBar = new Telerik.WinControls.UI.RadWaitingBar();
            this.btnCancel = new Telerik.WinControls.UI.RadButton();
            this.btnOK = new Telerik.WinControls.UI.RadButton();
            this.cboSessionDelayUnit = new Telerik.WinControls.UI.RadDropDownList();
            this.chkPreventSleepWhileSending = new Telerik.WinControls.UI.RadCheckBox();
            this.chkSerializeSharedSmtpIdentity = new Telerik.WinControls.UI.RadCheckBox();
            this.labelSectionSettings = new Telerik.WinControls.UI.RadLabel();
            this.panelSectionDivider = new System.Windows.Forms.Panel();
            this.panelThrottleDivider = new System.Windows.Forms.Panel();
            this.labelSectionThrottle = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.panelTop)).BeginInit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccountName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelAccountName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelPickup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPAuthUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPAuthPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPAuthDisplayName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelSMTPAuthDisplayName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSMTPAccountType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPRequiresAuthentication)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEncryptionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMoreSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBounceSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSessionMessagePer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSessionSecondsBetween)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPickupDirectory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPickup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.smtpProgressBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSessionDelayUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPreventSleepWhileSending)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSerializeSharedSmtpIdentity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSectionSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSectionThrottle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.pictureBox1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.panelTop.RootElement.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.panelTop.Size = new System.Drawing.Size(1006, 125);
            this.panelTop.TabIndex = 1;
            this.panelTop.Text = "<html><b>Sending Mail Account Settings</b><br />&nbsp;&nbsp;&nbsp;&nbsp;Enter the" +
    " sending account mail information</html>";
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTop.GetChildAt(0))).Text = "<html><b>Sending Mail Account Settings</b><br />&nbsp;&nbsp;&nbsp;&nbsp;Enter the" +
    " sending account mail information</html>";
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTop.GetChildAt(0))).Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.panelTop.GetChildAt(0).GetChildAt(0))).NumberOfColors = 1;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTop.GetChildAt(0).GetChildAt(2))).Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(885, 21);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(107, 78);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // txtAccountName
            // 
            this.txtAccountName.Location = new System.Drawing.Point(188, 158);
            this.txtAccountName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtAccountName.Name = "txtAccountName";
            this.txtAccountName.Size = new System.Drawing.Size(511, 34);
            this.txtAccountName.TabIndex = 0;
            // 
            // radLabelAccountName
            // 
            this.radLabelAccountName.AutoSize = false;
            this.radLabelAccountName.Location = new System.Drawing.Point(18, 158);
            this.radLabelAccountName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabelAccountName.Name = "radLabelAccountName";
            this.radLabelAccountName.Size = new System.Drawing.Size(161, 34);
            this.radLabelAccountName.TabIndex = 3;
            this.radLabelAccountName.Text = "Account Name:";
            this.radLabelAccountName.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelPickup
            // 
            this.labelPickup.AutoSize = false;
            this.labelPickup.Location = new System.Drawing.Point(381, 297);
            this.labelPickup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.labelPickup.Name = "labelPickup";
            this.labelPickup.Size = new System.Drawing.Size(158, 34);
            this.labelPickup.TabIndex = 3;
            this.labelPickup.Text = "Pickup Directory:";
            this.labelPickup.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSMTPServer
            // 
            this.txtSMTPServer.Location = new System.Drawing.Point(188, 349);
            this.txtSMTPServer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSMTPServer.Name = "txtSMTPServer";
            this.txtSMTPServer.Size = new System.Drawing.Size(282, 34);
            this.txtSMTPServer.TabIndex = 4;
            // 
            // radLabel3
            // 
            this.radLabel3.AutoSize = false;
            this.radLabel3.Location = new System.Drawing.Point(18, 348);
            this.radLabel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(161, 34);
            this.radLabel3.TabIndex = 3;
            this.radLabel3.Text = "SMTP Server:";
            this.radLabel3.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSMTPAuthUser
            // 
            this.txtSMTPAuthUser.Location = new System.Drawing.Point(188, 495);
            this.txtSMTPAuthUser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSMTPAuthUser.Name = "txtSMTPAuthUser";
            this.txtSMTPAuthUser.Size = new System.Drawing.Size(429, 34);
            this.txtSMTPAuthUser.TabIndex = 10;
            // 
            // radLabel5
            // 
            this.radLabel5.AutoSize = false;
            this.radLabel5.Location = new System.Drawing.Point(18, 495);
            this.radLabel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(161, 34);
            this.radLabel5.TabIndex = 3;
            this.radLabel5.Text = "User Name:";
            this.radLabel5.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSMTPAuthPassword
            // 
            this.txtSMTPAuthPassword.Location = new System.Drawing.Point(187, 544);
            this.txtSMTPAuthPassword.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSMTPAuthPassword.Name = "txtSMTPAuthPassword";
            this.txtSMTPAuthPassword.PasswordChar = '*';
            this.txtSMTPAuthPassword.Size = new System.Drawing.Size(429, 34);
            this.txtSMTPAuthPassword.TabIndex = 11;
            // 
            // radLabel6
            // 
            this.radLabel6.AutoSize = false;
            this.radLabel6.Location = new System.Drawing.Point(18, 544);
            this.radLabel6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(161, 34);
            this.radLabel6.TabIndex = 3;
            this.radLabel6.Text = "Password:";
            this.radLabel6.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSMTPAuthDisplayName
            // 
            this.txtSMTPAuthDisplayName.Location = new System.Drawing.Point(188, 446);
            this.txtSMTPAuthDisplayName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSMTPAuthDisplayName.Name = "txtSMTPAuthDisplayName";
            this.txtSMTPAuthDisplayName.Size = new System.Drawing.Size(429, 34);
            this.txtSMTPAuthDisplayName.TabIndex = 9;
            // 
            // radLabelSMTPAuthDisplayName
            // 
            this.radLabelSMTPAuthDisplayName.AutoSize = false;
            this.radLabelSMTPAuthDisplayName.Location = new System.Drawing.Point(18, 446);
            this.radLabelSMTPAuthDisplayName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabelSMTPAuthDisplayName.Name = "radLabelSMTPAuthDisplayName";
            this.radLabelSMTPAuthDisplayName.Size = new System.Drawing.Size(161, 34);
            this.radLabelSMTPAuthDisplayName.TabIndex = 3;
            this.radLabelSMTPAuthDisplayName.Text = "Sender Name:";
            this.radLabelSMTPAuthDisplayName.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radLabel7
            // 
            this.radLabel7.Location = new System.Drawing.Point(496, 352);
            this.radLabel7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(43, 26);
            this.radLabel7.TabIndex = 3;
            this.radLabel7.Text = "Port:";
            // 
            // cboSMTPAccountType
            // 
            this.cboSMTPAccountType.Location = new System.Drawing.Point(188, 301);
            this.cboSMTPAccountType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboSMTPAccountType.Name = "cboSMTPAccountType";
            this.cboSMTPAccountType.Size = new System.Drawing.Size(185, 27);
            this.cboSMTPAccountType.TabIndex = 2;
            this.cboSMTPAccountType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cboSMTPAccountType_SelectedIndexChanged);
            // 
            // chkSMTPRequiresAuthentication
            // 
            this.chkSMTPRequiresAuthentication.Location = new System.Drawing.Point(188, 450);
            this.chkSMTPRequiresAuthentication.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkSMTPRequiresAuthentication.Name = "chkSMTPRequiresAuthentication";
            this.chkSMTPRequiresAuthentication.Size = new System.Drawing.Size(237, 26);
            this.chkSMTPRequiresAuthentication.TabIndex = 8;
            this.chkSMTPRequiresAuthentication.Text = "Server requires authetication";
            this.chkSMTPRequiresAuthentication.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkSMTPRequiresAuthentication_ToggleStateChanged);
            // 
            // cboEncryptionType
            // 
            this.cboEncryptionType.Location = new System.Drawing.Point(188, 400);
            this.cboEncryptionType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboEncryptionType.Name = "cboEncryptionType";
            this.cboEncryptionType.Size = new System.Drawing.Size(144, 27);
            this.cboEncryptionType.TabIndex = 7;
            // 
            // radLabel10
            // 
            this.radLabel10.Location = new System.Drawing.Point(250, 690);
            this.radLabel10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel10.Name = "radLabel10";
            this.radLabel10.Size = new System.Drawing.Size(260, 26);
            this.radLabel10.TabIndex = 3;
            this.radLabel10.Text = "messages per session, then pause";
            this.radLabel10.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtSMTPPort
            // 
            this.txtSMTPPort.AutoSize = false;
            this.txtSMTPPort.Location = new System.Drawing.Point(548, 352);
            this.txtSMTPPort.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtSMTPPort.MaskType = Telerik.WinControls.UI.MaskType.Numeric;
            this.txtSMTPPort.Name = "txtSMTPPort";
            this.txtSMTPPort.Size = new System.Drawing.Size(69, 34);
            this.txtSMTPPort.TabIndex = 5;
            this.txtSMTPPort.TabStop = false;
            this.txtSMTPPort.Text = "0";
            // 
            // btnMoreSettings
            // 
            this.btnMoreSettings.Location = new System.Drawing.Point(773, 419);
            this.btnMoreSettings.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnMoreSettings.Name = "btnMoreSettings";
            this.btnMoreSettings.Size = new System.Drawing.Size(215, 38);
            this.btnMoreSettings.TabIndex = 18;
            this.btnMoreSettings.Text = "Tracking && Unsub...";
            this.btnMoreSettings.Click += new System.EventHandler(this.btnMoreSettings_Click);
            // 
            // btnBounceSettings
            // 
            this.btnBounceSettings.Location = new System.Drawing.Point(773, 478);
            this.btnBounceSettings.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnBounceSettings.Name = "btnBounceSettings";
            this.btnBounceSettings.Size = new System.Drawing.Size(215, 38);
            this.btnBounceSettings.TabIndex = 19;
            this.btnBounceSettings.Text = "Bounce Settings...";
            this.btnBounceSettings.Click += new System.EventHandler(this.btnBounceSettings_Click);
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(773, 537);
            this.btnTest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(215, 38);
            this.btnTest.TabIndex = 20;
            this.btnTest.Text = "Test Account...";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // spinSessionMessagePer
            // 
            this.spinSessionMessagePer.Location = new System.Drawing.Point(188, 690);
            this.spinSessionMessagePer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.spinSessionMessagePer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinSessionMessagePer.Name = "spinSessionMessagePer";
            this.spinSessionMessagePer.Size = new System.Drawing.Size(58, 27);
            this.spinSessionMessagePer.TabIndex = 12;
            this.spinSessionMessagePer.TabStop = false;
            this.spinSessionMessagePer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinSessionSecondsBetween
            // 
            this.spinSessionSecondsBetween.Location = new System.Drawing.Point(569, 690);
            this.spinSessionSecondsBetween.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.spinSessionSecondsBetween.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinSessionSecondsBetween.Name = "spinSessionSecondsBetween";
            this.spinSessionSecondsBetween.Size = new System.Drawing.Size(58, 27);
            this.spinSessionSecondsBetween.TabIndex = 13;
            this.spinSessionSecondsBetween.TabStop = false;
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new System.Drawing.Point(133, 690);
            this.radLabel4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(46, 26);
            this.radLabel4.TabIndex = 3;
            this.radLabel4.Text = "Send";
            this.radLabel4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radLabel11
            // 
            this.radLabel11.AutoSize = false;
            this.radLabel11.Location = new System.Drawing.Point(18, 397);
            this.radLabel11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel11.Name = "radLabel11";
            this.radLabel11.Size = new System.Drawing.Size(161, 34);
            this.radLabel11.TabIndex = 3;
            this.radLabel11.Text = "Encryption:";
            this.radLabel11.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPickupDirectory
            // 
            this.txtPickupDirectory.Location = new System.Drawing.Point(548, 299);
            this.txtPickupDirectory.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtPickupDirectory.Name = "txtPickupDirectory";
            this.txtPickupDirectory.Size = new System.Drawing.Size(440, 31);
            this.txtPickupDirectory.TabIndex = 3;
            // 
            // btnPickup
            // 
            this.btnPickup.Location = new System.Drawing.Point(773, 358);
            this.btnPickup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPickup.Name = "btnPickup";
            this.btnPickup.Size = new System.Drawing.Size(215, 38);
            this.btnPickup.TabIndex = 17;
            this.btnPickup.Text = "Pickup Directory...";
            this.btnPickup.Click += new System.EventHandler(this.btnPickup_Click);
            // 
            // radLabel2
            // 
            this.radLabel2.AutoSize = false;
            this.radLabel2.Location = new System.Drawing.Point(18, 297);
            this.radLabel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(161, 34);
            this.radLabel2.TabIndex = 3;
            this.radLabel2.Text = "Send Method:";
            this.radLabel2.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // smtpProgressBar
            // 
            this.smtpProgressBar.Location = new System.Drawing.Point(188, 848);
            this.smtpProgressBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.smtpProgressBar.Name = "smtpProgressBar";
            this.smtpProgressBar.Size = new System.Drawing.Size(429, 35);
            this.smtpProgressBar.TabIndex = 17;
            this.smtpProgressBar.TabStop = false;
            this.smtpProgressBar.Text = "smtpProgressBar";
            this.smtpProgressBar.Visible = false;
            this.smtpProgressBar.WaitingSpeed = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(863, 848);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 38);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(730, 848);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 38);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cboSessionDelayUnit
            // 
            this.cboSessionDelayUnit.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cboSessionDelayUnit.Location = new System.Drawing.Point(645, 690);
            this.cboSessionDelayUnit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboSessionDelayUnit.Name = "cboSessionDelayUnit";
            this.cboSessionDelayUnit.Size = new System.Drawing.Size(120, 27);
            this.cboSessionDelayUnit.TabIndex = 14;
            // 
            // chkPreventSleepWhileSending
            // 
            this.chkPreventSleepWhileSending.Location = new System.Drawing.Point(188, 738);
            this.chkPreventSleepWhileSending.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkPreventSleepWhileSending.Name = "chkPreventSleepWhileSending";
            this.chkPreventSleepWhileSending.Size = new System.Drawing.Size(255, 26);
            this.chkPreventSleepWhileSending.TabIndex = 15;
            this.chkPreventSleepWhileSending.Text = "Prevent PC sleep while sending";
            // 
            // chkSerializeSharedSmtpIdentity
            // 
            this.chkSerializeSharedSmtpIdentity.Location = new System.Drawing.Point(188, 774);
            this.chkSerializeSharedSmtpIdentity.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkSerializeSharedSmtpIdentity.Name = "chkSerializeSharedSmtpIdentity";
            this.chkSerializeSharedSmtpIdentity.Size = new System.Drawing.Size(486, 26);
            this.chkSerializeSharedSmtpIdentity.TabIndex = 16;
            this.chkSerializeSharedSmtpIdentity.Text = "Allow only one Campaign Execution at a time, for this account";
            // 
            // labelSectionSettings
            // 
            this.labelSectionSettings.Location = new System.Drawing.Point(18, 223);
            this.labelSectionSettings.Name = "labelSectionSettings";
            this.labelSectionSettings.Size = new System.Drawing.Size(222, 29);
            this.labelSectionSettings.TabIndex = 24;
            this.labelSectionSettings.Text = "<html><span style=\"font-family: Segoe UI; font-size: 10pt;\"><b>Sending Mail Settin" +
    "gs&nbsp;&nbsp;</b></span></html>";
            this.labelSectionSettings.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelSectionDivider
            // 
            this.panelSectionDivider.Location = new System.Drawing.Point(251, 240);
            this.panelSectionDivider.Name = "panelSectionDivider";
            this.panelSectionDivider.Size = new System.Drawing.Size(737, 3);
            this.panelSectionDivider.TabIndex = 26;
            // 
            // panelThrottleDivider
            // 
            this.panelThrottleDivider.Location = new System.Drawing.Point(182, 643);
            this.panelThrottleDivider.Name = "panelThrottleDivider";
            this.panelThrottleDivider.Size = new System.Drawing.Size(806, 3);
            this.panelThrottleDivider.TabIndex = 28;
            // 
            // labelSectionThrottle
            // 
            this.labelSectionThrottle.Location = new System.Drawing.Point(18, 626);
            this.labelSectionThrottle.Name = "labelSectionThrottle";
            this.labelSectionThrottle.Size = new System.Drawing.Size(152, 29);
            this.labelSectionThrottle.TabIndex = 27;
            this.labelSectionThrottle.Text = "<html><span style=\"font-family: Segoe UI; font-size: 10pt;\"><b>Send Throttling</b>" +
    "</span></html>";
            this.labelSectionThrottle.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmSendAccountEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1006, 911);
            this.Controls.Add(this.panelThrottleDivider);
            this.Controls.Add(this.labelSectionThrottle);
            this.Controls.Add(this.panelSectionDivider);
            this.Controls.Add(this.labelSectionSettings);
            this.Controls.Add(this.chkSerializeSharedSmtpIdentity);
            this.Controls.Add(this.chkPreventSleepWhileSending);
            this.Controls.Add(this.cboSessionDelayUnit);
            this.Controls.Add(this.smtpProgressBar);
            this.Controls.Add(this.btnBounceSettings);
            this.Controls.Add(this.spinSessionSecondsBetween);
            this.Controls.Add(this.spinSessionMessagePer);
            this.Controls.Add(this.txtSMTPPort);
            this.Controls.Add(this.chkSMTPRequiresAuthentication);
            this.Controls.Add(this.cboEncryptionType);
            this.Controls.Add(this.cboSMTPAccountType);
            this.Controls.Add(this.radLabel10);
            this.Controls.Add(this.radLabel4);
            this.Controls.Add(this.labelPickup);
            this.Controls.Add(this.radLabel6);
            this.Controls.Add(this.radLabel5);
            this.Controls.Add(this.txtSMTPAuthPassword);
            this.Controls.Add(this.radLabelSMTPAuthDisplayName);
            this.Controls.Add(this.txtSMTPAuthDisplayName);
            this.Controls.Add(this.radLabel7);
            this.Controls.Add(this.txtSMTPAuthUser);
            this.Controls.Add(this.radLabel11);
            this.Controls.Add(this.radLabel2);
            this.Controls.Add(this.radLabel3);
            this.Controls.Add(this.radLabelAccountName);
            this.Controls.Add(this.txtSMTPServer);
            this.Controls.Add(this.txtPickupDirectory);
            this.Controls.Add(this.txtAccountName);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnPickup);
            this.Controls.Add(this.btnMoreSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.Name = "frmSendAccountEditor";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Mail Account Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMailAccountEditor_FormClosing);
            this.Load += new System.EventHandler(this.frmMailAccountEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelTop)).EndInit();
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccountName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelAccountName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelPickup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPAuthUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPAuthPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPAuthDisplayName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelSMTPAuthDisplayName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSMTPAccountType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPRequiresAuthentication)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboEncryptionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMoreSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBounceSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSessionMessagePer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSessionSecondsBetween)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPickupDirectory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPickup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.smtpProgressBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSessionDelayUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPreventSleepWhileSending)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSerializeSharedSmtpIdentity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSectionSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelSectionThrottle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Telerik.WinControls.UI.RadPanel panelTop;
        private Telerik.WinControls.UI.RadTextBoxControl txtAccountName;
        private Telerik.WinControls.UI.RadLabel radLabelAccountName;
        private Telerik.WinControls.UI.RadLabel labelPickup;
        private Telerik.WinControls.UI.RadTextBoxControl txtSMTPServer;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadTextBoxControl txtSMTPAuthUser;
        private Telerik.WinControls.UI.RadLabel radLabel5;
        private Telerik.WinControls.UI.RadTextBoxControl txtSMTPAuthPassword;
        private Telerik.WinControls.UI.RadLabel radLabel6;
        private Telerik.WinControls.UI.RadTextBoxControl txtSMTPAuthDisplayName;
        private Telerik.WinControls.UI.RadLabel radLabelSMTPAuthDisplayName;
        private Telerik.WinControls.UI.RadLabel radLabel7;
        private Telerik.WinControls.UI.RadDropDownList cboSMTPAccountType;
        private Telerik.WinControls.UI.RadCheckBox chkSMTPRequiresAuthentication;
        private Telerik.WinControls.UI.RadDropDownList cboEncryptionType;
        private Telerik.WinControls.UI.RadLabel radLabel10;
        private Telerik.WinControls.UI.RadMaskedEditBox txtSMTPPort;
        private Telerik.WinControls.UI.RadButton btnMoreSettings;
        private Telerik.WinControls.UI.RadButton btnBounceSettings;
        private Telerik.WinControls.UI.RadButton btnTest;
        private Telerik.WinControls.UI.RadSpinEditor spinSessionMessagePer;
        private Telerik.WinControls.UI.RadSpinEditor spinSessionSecondsBetween;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private Telerik.WinControls.UI.RadLabel radLabel11;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Telerik.WinControls.UI.RadTextBoxControl txtPickupDirectory;
        private Telerik.WinControls.UI.RadButton btnPickup;
        private Telerik.WinControls.UI.RadLabel radLabel2;
        private Telerik.WinControls.UI.RadWaitingBar smtpProgressBar;
        private Telerik.WinControls.UI.RadButton btnCancel;
        private Telerik.WinControls.UI.RadButton btnOK;
        private Telerik.WinControls.UI.RadDropDownList cboSessionDelayUnit;
        private Telerik.WinControls.UI.RadCheckBox chkPreventSleepWhileSending;
        private Telerik.WinControls.UI.RadCheckBox chkSerializeSharedSmtpIdentity;
        private Telerik.WinControls.UI.RadLabel labelSectionSettings;
        private System.Windows.Forms.Panel panelSectionDivider;
        private System.Windows.Forms.Panel panelThrottleDivider;
        private Telerik.WinControls.UI.RadLabel labelSectionThrottle;
    }
}
