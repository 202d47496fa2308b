namespace VirtualMailer
{
    partial class frmCampaignRecurrence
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioRecurrenceDaily = new Telerik.WinControls.UI.RadRadioButton();
            this.radioRecurrenceWeekly = new Telerik.WinControls.UI.RadRadioButton();
            this.radioRecurrenceMonthly = new Telerik.WinControls.UI.RadRadioButton();
            this.radioRecurrenceYearly = new Telerik.WinControls.UI.RadRadioButton();
            this.panelPattern = new Telerik.WinControls.UI.RadPanel();
            this.radioRecurrenceNone = new Telerik.WinControls.UI.RadRadioButton();
            this.radioRecurrenceSingle = new Telerik.WinControls.UI.RadRadioButton();
            this.radioDailyEveryDays = new Telerik.WinControls.UI.RadRadioButton();
            this.radioDailyEveryWeekday = new Telerik.WinControls.UI.RadRadioButton();
            this.panelDaily = new Telerik.WinControls.UI.RadPanel();
            this.spinDailyEveryDays = new Telerik.WinControls.UI.RadSpinEditor();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.spinRecurrenceTimes = new Telerik.WinControls.UI.RadSpinEditor();
            this.btnOK = new Telerik.WinControls.UI.RadButton();
            this.comboRange = new Telerik.WinControls.UI.RadDropDownList();
            this.dtpFirstOccurenceDate = new Telerik.WinControls.UI.RadDateTimePicker();
            this.tpkFirstOccurrenceTime = new Telerik.WinControls.UI.RadTimePicker();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.dtpRecurrenceEnd = new Telerik.WinControls.UI.RadDateTimePicker();
            this.panelWeekly = new Telerik.WinControls.UI.RadPanel();
            this.spinWeeklyEvery = new Telerik.WinControls.UI.RadSpinEditor();
            this.radLabel6 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.chkWeeklyday7 = new Telerik.WinControls.UI.RadCheckBox();
            this.chkWeeklyday6 = new Telerik.WinControls.UI.RadCheckBox();
            this.chkWeeklyday5 = new Telerik.WinControls.UI.RadCheckBox();
            this.chkWeeklyday4 = new Telerik.WinControls.UI.RadCheckBox();
            this.chkWeeklyday3 = new Telerik.WinControls.UI.RadCheckBox();
            this.chkWeeklyday2 = new Telerik.WinControls.UI.RadCheckBox();
            this.chkWeeklyday1 = new Telerik.WinControls.UI.RadCheckBox();
            this.panelMonthly = new Telerik.WinControls.UI.RadPanel();
            this.spinMontlyEveryMonthsSpecific = new Telerik.WinControls.UI.RadSpinEditor();
            this.spinMontlyEveryMonthsLogical = new Telerik.WinControls.UI.RadSpinEditor();
            this.spinMonthlyDaySpecific = new Telerik.WinControls.UI.RadSpinEditor();
            this.radioMonthlyLogical = new Telerik.WinControls.UI.RadRadioButton();
            this.radioMonthlySpecific = new Telerik.WinControls.UI.RadRadioButton();
            this.radLabel10 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel7 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel8 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel5 = new Telerik.WinControls.UI.RadLabel();
            this.comboMonthlyDay = new Telerik.WinControls.UI.RadDropDownList();
            this.comboMonthlyOccurrence = new Telerik.WinControls.UI.RadDropDownList();
            this.panelYearly = new Telerik.WinControls.UI.RadPanel();
            this.radioYearlyLogical = new Telerik.WinControls.UI.RadRadioButton();
            this.radioYearlySpecific = new Telerik.WinControls.UI.RadRadioButton();
            this.spinYearlyDaySpecific = new Telerik.WinControls.UI.RadSpinEditor();
            this.comboYearlyMonth = new Telerik.WinControls.UI.RadDropDownList();
            this.comboYearlyDay = new Telerik.WinControls.UI.RadDropDownList();
            this.comboYearlyMonthSpecific = new Telerik.WinControls.UI.RadDropDownList();
            this.radLabel9 = new Telerik.WinControls.UI.RadLabel();
            this.comboYearlyOccurrence = new Telerik.WinControls.UI.RadDropDownList();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.labelOffsetDays = new Telerik.WinControls.UI.RadLabel();
            this.spinOffset = new Telerik.WinControls.UI.RadSpinEditor();
            this.chkOffset = new Telerik.WinControls.UI.RadCheckBox();
            this.rgvExceptions = new Telerik.WinControls.UI.RadGridView();
            this.groupExceptions = new Telerik.WinControls.UI.RadGroupBox();
            this.labelDescription = new Telerik.WinControls.UI.RadLabel();
            this.btnDeleteException = new Telerik.WinControls.UI.RadButton();
            this.btnAddException = new Telerik.WinControls.UI.RadButton();
            this.dtpExceptionEnd = new Telerik.WinControls.UI.RadDateTimePicker();
            this.dtpExceptionStart = new Telerik.WinControls.UI.RadDateTimePicker();
            this.chkRangeException = new Telerik.WinControls.UI.RadCheckBox();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.comboExecuteBehavior = new Telerik.WinControls.UI.RadDropDownList();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceDaily)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceWeekly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceMonthly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceYearly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPattern)).BeginInit();
            this.panelPattern.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceNone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceSingle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioDailyEveryDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioDailyEveryWeekday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDaily)).BeginInit();
            this.panelDaily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinDailyEveryDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRecurrenceTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpFirstOccurenceDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpkFirstOccurrenceTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRecurrenceEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWeekly)).BeginInit();
            this.panelWeekly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinWeeklyEvery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMonthly)).BeginInit();
            this.panelMonthly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMontlyEveryMonthsSpecific)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMontlyEveryMonthsLogical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMonthlyDaySpecific)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioMonthlyLogical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioMonthlySpecific)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboMonthlyDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboMonthlyOccurrence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelYearly)).BeginInit();
            this.panelYearly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioYearlyLogical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioYearlySpecific)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinYearlyDaySpecific)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyMonthSpecific)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyOccurrence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelOffsetDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvExceptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvExceptions.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupExceptions)).BeginInit();
            this.groupExceptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDeleteException)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddException)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExceptionEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExceptionStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRangeException)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboExecuteBehavior)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radioRecurrenceDaily
            // 
            this.radioRecurrenceDaily.Location = new System.Drawing.Point(11, 42);
            this.radioRecurrenceDaily.Name = "radioRecurrenceDaily";
            this.radioRecurrenceDaily.Size = new System.Drawing.Size(45, 18);
            this.radioRecurrenceDaily.TabIndex = 0;
            this.radioRecurrenceDaily.Text = "Daily";
            this.radioRecurrenceDaily.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ChangeRecurrenceType);
            // 
            // radioRecurrenceWeekly
            // 
            this.radioRecurrenceWeekly.Location = new System.Drawing.Point(11, 63);
            this.radioRecurrenceWeekly.Name = "radioRecurrenceWeekly";
            this.radioRecurrenceWeekly.Size = new System.Drawing.Size(56, 18);
            this.radioRecurrenceWeekly.TabIndex = 0;
            this.radioRecurrenceWeekly.Text = "Weekly";
            this.radioRecurrenceWeekly.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ChangeRecurrenceType);
            // 
            // radioRecurrenceMonthly
            // 
            this.radioRecurrenceMonthly.Location = new System.Drawing.Point(11, 84);
            this.radioRecurrenceMonthly.Name = "radioRecurrenceMonthly";
            this.radioRecurrenceMonthly.Size = new System.Drawing.Size(62, 18);
            this.radioRecurrenceMonthly.TabIndex = 0;
            this.radioRecurrenceMonthly.Text = "Monthly";
            this.radioRecurrenceMonthly.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ChangeRecurrenceType);
            // 
            // radioRecurrenceYearly
            // 
            this.radioRecurrenceYearly.Location = new System.Drawing.Point(11, 105);
            this.radioRecurrenceYearly.Name = "radioRecurrenceYearly";
            this.radioRecurrenceYearly.Size = new System.Drawing.Size(50, 18);
            this.radioRecurrenceYearly.TabIndex = 0;
            this.radioRecurrenceYearly.Text = "Yearly";
            this.radioRecurrenceYearly.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ChangeRecurrenceType);
            // 
            // panelPattern
            // 
            this.panelPattern.Controls.Add(this.radioRecurrenceYearly);
            this.panelPattern.Controls.Add(this.radioRecurrenceNone);
            this.panelPattern.Controls.Add(this.radioRecurrenceSingle);
            this.panelPattern.Controls.Add(this.radioRecurrenceDaily);
            this.panelPattern.Controls.Add(this.radioRecurrenceMonthly);
            this.panelPattern.Controls.Add(this.radioRecurrenceWeekly);
            this.panelPattern.Location = new System.Drawing.Point(5, 21);
            this.panelPattern.Name = "panelPattern";
            this.panelPattern.Size = new System.Drawing.Size(90, 129);
            this.panelPattern.TabIndex = 1;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelPattern.GetChildAt(0).GetChildAt(1))).BoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelPattern.GetChildAt(0).GetChildAt(1))).LeftWidth = 0F;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelPattern.GetChildAt(0).GetChildAt(1))).TopWidth = 0F;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelPattern.GetChildAt(0).GetChildAt(1))).BottomWidth = 0F;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelPattern.GetChildAt(0).GetChildAt(1))).RightColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelPattern.GetChildAt(0).GetChildAt(1))).RightShadowColor = System.Drawing.Color.Transparent;
            // 
            // radioRecurrenceNone
            // 
            this.radioRecurrenceNone.Location = new System.Drawing.Point(11, 0);
            this.radioRecurrenceNone.Name = "radioRecurrenceNone";
            this.radioRecurrenceNone.Size = new System.Drawing.Size(48, 18);
            this.radioRecurrenceNone.TabIndex = 0;
            this.radioRecurrenceNone.Text = "None";
            this.radioRecurrenceNone.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ChangeRecurrenceType);
            // 
            // radioRecurrenceSingle
            // 
            this.radioRecurrenceSingle.Location = new System.Drawing.Point(11, 21);
            this.radioRecurrenceSingle.Name = "radioRecurrenceSingle";
            this.radioRecurrenceSingle.Size = new System.Drawing.Size(69, 18);
            this.radioRecurrenceSingle.TabIndex = 0;
            this.radioRecurrenceSingle.Text = "One Time";
            this.radioRecurrenceSingle.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ChangeRecurrenceType);
            // 
            // radioDailyEveryDays
            // 
            this.radioDailyEveryDays.Location = new System.Drawing.Point(13, 17);
            this.radioDailyEveryDays.Name = "radioDailyEveryDays";
            this.radioDailyEveryDays.Size = new System.Drawing.Size(47, 18);
            this.radioDailyEveryDays.TabIndex = 0;
            this.radioDailyEveryDays.Text = "Every";
            // 
            // radioDailyEveryWeekday
            // 
            this.radioDailyEveryWeekday.Location = new System.Drawing.Point(13, 41);
            this.radioDailyEveryWeekday.Name = "radioDailyEveryWeekday";
            this.radioDailyEveryWeekday.Size = new System.Drawing.Size(96, 18);
            this.radioDailyEveryWeekday.TabIndex = 0;
            this.radioDailyEveryWeekday.Text = "Every Weekday";
            // 
            // panelDaily
            // 
            this.panelDaily.Controls.Add(this.spinDailyEveryDays);
            this.panelDaily.Controls.Add(this.radLabel4);
            this.panelDaily.Controls.Add(this.radioDailyEveryDays);
            this.panelDaily.Controls.Add(this.radioDailyEveryWeekday);
            this.panelDaily.Location = new System.Drawing.Point(96, 21);
            this.panelDaily.Name = "panelDaily";
            this.panelDaily.Size = new System.Drawing.Size(421, 90);
            this.panelDaily.TabIndex = 2;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelDaily.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // spinDailyEveryDays
            // 
            this.spinDailyEveryDays.Location = new System.Drawing.Point(61, 16);
            this.spinDailyEveryDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.spinDailyEveryDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinDailyEveryDays.Name = "spinDailyEveryDays";
            this.spinDailyEveryDays.Size = new System.Drawing.Size(58, 20);
            this.spinDailyEveryDays.TabIndex = 12;
            this.spinDailyEveryDays.TabStop = false;
            this.spinDailyEveryDays.TextAlignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.spinDailyEveryDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new System.Drawing.Point(123, 17);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(29, 18);
            this.radLabel4.TabIndex = 10;
            this.radLabel4.Text = "days";
            // 
            // spinRecurrenceTimes
            // 
            this.spinRecurrenceTimes.Location = new System.Drawing.Point(234, 175);
            this.spinRecurrenceTimes.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinRecurrenceTimes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinRecurrenceTimes.Name = "spinRecurrenceTimes";
            this.spinRecurrenceTimes.Size = new System.Drawing.Size(44, 20);
            this.spinRecurrenceTimes.TabIndex = 4;
            this.spinRecurrenceTimes.TabStop = false;
            this.spinRecurrenceTimes.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(452, 645);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(83, 24);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // comboRange
            // 
            this.comboRange.Location = new System.Drawing.Point(16, 175);
            this.comboRange.Name = "comboRange";
            this.comboRange.Size = new System.Drawing.Size(209, 20);
            this.comboRange.TabIndex = 7;
            this.comboRange.Text = "comboRange";
            this.comboRange.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.comboRange_SelectedIndexChanged);
            // 
            // dtpFirstOccurenceDate
            // 
            this.dtpFirstOccurenceDate.Location = new System.Drawing.Point(183, 12);
            this.dtpFirstOccurenceDate.Name = "dtpFirstOccurenceDate";
            this.dtpFirstOccurenceDate.Size = new System.Drawing.Size(211, 20);
            this.dtpFirstOccurenceDate.TabIndex = 8;
            this.dtpFirstOccurenceDate.TabStop = false;
            this.dtpFirstOccurenceDate.Text = "Wednesday, January 8, 2014";
            this.dtpFirstOccurenceDate.Value = new System.DateTime(2014, 1, 8, 12, 6, 49, 248);
            // 
            // tpkFirstOccurrenceTime
            // 
            this.tpkFirstOccurrenceTime.Location = new System.Drawing.Point(415, 12);
            this.tpkFirstOccurrenceTime.Name = "tpkFirstOccurrenceTime";
            this.tpkFirstOccurrenceTime.Size = new System.Drawing.Size(121, 20);
            this.tpkFirstOccurrenceTime.TabIndex = 9;
            this.tpkFirstOccurrenceTime.TabStop = false;
            this.tpkFirstOccurrenceTime.Text = "radTimePicker1";
            this.tpkFirstOccurrenceTime.Value = new System.DateTime(2014, 1, 8, 12, 7, 25, 0);
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new System.Drawing.Point(12, 12);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(165, 18);
            this.radLabel1.TabIndex = 10;
            this.radLabel1.Text = "Date && Time of first occurrence:";
            // 
            // radLabel2
            // 
            this.radLabel2.Location = new System.Drawing.Point(16, 156);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(134, 18);
            this.radLabel2.TabIndex = 10;
            this.radLabel2.Text = "This recurring event ends:";
            // 
            // dtpRecurrenceEnd
            // 
            this.dtpRecurrenceEnd.Location = new System.Drawing.Point(236, 175);
            this.dtpRecurrenceEnd.Name = "dtpRecurrenceEnd";
            this.dtpRecurrenceEnd.Size = new System.Drawing.Size(211, 20);
            this.dtpRecurrenceEnd.TabIndex = 8;
            this.dtpRecurrenceEnd.TabStop = false;
            this.dtpRecurrenceEnd.Text = "Wednesday, January 8, 2014";
            this.dtpRecurrenceEnd.Value = new System.DateTime(2014, 1, 8, 12, 6, 49, 248);
            // 
            // panelWeekly
            // 
            this.panelWeekly.Controls.Add(this.spinWeeklyEvery);
            this.panelWeekly.Controls.Add(this.radLabel6);
            this.panelWeekly.Controls.Add(this.radLabel3);
            this.panelWeekly.Controls.Add(this.chkWeeklyday7);
            this.panelWeekly.Controls.Add(this.chkWeeklyday6);
            this.panelWeekly.Controls.Add(this.chkWeeklyday5);
            this.panelWeekly.Controls.Add(this.chkWeeklyday4);
            this.panelWeekly.Controls.Add(this.chkWeeklyday3);
            this.panelWeekly.Controls.Add(this.chkWeeklyday2);
            this.panelWeekly.Controls.Add(this.chkWeeklyday1);
            this.panelWeekly.Location = new System.Drawing.Point(96, 21);
            this.panelWeekly.Name = "panelWeekly";
            this.panelWeekly.Size = new System.Drawing.Size(421, 90);
            this.panelWeekly.TabIndex = 11;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelWeekly.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // spinWeeklyEvery
            // 
            this.spinWeeklyEvery.Location = new System.Drawing.Point(104, 10);
            this.spinWeeklyEvery.Maximum = new decimal(new int[] {
            52,
            0,
            0,
            0});
            this.spinWeeklyEvery.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinWeeklyEvery.Name = "spinWeeklyEvery";
            this.spinWeeklyEvery.Size = new System.Drawing.Size(49, 20);
            this.spinWeeklyEvery.TabIndex = 14;
            this.spinWeeklyEvery.TabStop = false;
            this.spinWeeklyEvery.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radLabel6
            // 
            this.radLabel6.Location = new System.Drawing.Point(159, 12);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(62, 18);
            this.radLabel6.TabIndex = 10;
            this.radLabel6.Text = "week(s) on:";
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new System.Drawing.Point(34, 12);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(64, 18);
            this.radLabel3.TabIndex = 10;
            this.radLabel3.Text = "Recur every";
            // 
            // chkWeeklyday7
            // 
            this.chkWeeklyday7.Location = new System.Drawing.Point(212, 62);
            this.chkWeeklyday7.Name = "chkWeeklyday7";
            this.chkWeeklyday7.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday7.TabIndex = 12;
            this.chkWeeklyday7.Text = "1";
            // 
            // chkWeeklyday6
            // 
            this.chkWeeklyday6.Location = new System.Drawing.Point(123, 62);
            this.chkWeeklyday6.Name = "chkWeeklyday6";
            this.chkWeeklyday6.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday6.TabIndex = 12;
            this.chkWeeklyday6.Text = "1";
            // 
            // chkWeeklyday5
            // 
            this.chkWeeklyday5.Location = new System.Drawing.Point(34, 62);
            this.chkWeeklyday5.Name = "chkWeeklyday5";
            this.chkWeeklyday5.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday5.TabIndex = 12;
            this.chkWeeklyday5.Text = "1";
            // 
            // chkWeeklyday4
            // 
            this.chkWeeklyday4.Location = new System.Drawing.Point(301, 40);
            this.chkWeeklyday4.Name = "chkWeeklyday4";
            this.chkWeeklyday4.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday4.TabIndex = 12;
            this.chkWeeklyday4.Text = "1";
            // 
            // chkWeeklyday3
            // 
            this.chkWeeklyday3.Location = new System.Drawing.Point(212, 40);
            this.chkWeeklyday3.Name = "chkWeeklyday3";
            this.chkWeeklyday3.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday3.TabIndex = 12;
            this.chkWeeklyday3.Text = "1";
            // 
            // chkWeeklyday2
            // 
            this.chkWeeklyday2.Location = new System.Drawing.Point(123, 40);
            this.chkWeeklyday2.Name = "chkWeeklyday2";
            this.chkWeeklyday2.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday2.TabIndex = 12;
            this.chkWeeklyday2.Text = "1";
            // 
            // chkWeeklyday1
            // 
            this.chkWeeklyday1.Location = new System.Drawing.Point(34, 40);
            this.chkWeeklyday1.Name = "chkWeeklyday1";
            this.chkWeeklyday1.Size = new System.Drawing.Size(26, 18);
            this.chkWeeklyday1.TabIndex = 12;
            this.chkWeeklyday1.Text = "1";
            // 
            // panelMonthly
            // 
            this.panelMonthly.Controls.Add(this.spinMontlyEveryMonthsSpecific);
            this.panelMonthly.Controls.Add(this.spinMontlyEveryMonthsLogical);
            this.panelMonthly.Controls.Add(this.spinMonthlyDaySpecific);
            this.panelMonthly.Controls.Add(this.radioMonthlyLogical);
            this.panelMonthly.Controls.Add(this.radioMonthlySpecific);
            this.panelMonthly.Controls.Add(this.radLabel10);
            this.panelMonthly.Controls.Add(this.radLabel7);
            this.panelMonthly.Controls.Add(this.radLabel8);
            this.panelMonthly.Controls.Add(this.radLabel5);
            this.panelMonthly.Controls.Add(this.comboMonthlyDay);
            this.panelMonthly.Controls.Add(this.comboMonthlyOccurrence);
            this.panelMonthly.Location = new System.Drawing.Point(96, 21);
            this.panelMonthly.Name = "panelMonthly";
            this.panelMonthly.Size = new System.Drawing.Size(421, 90);
            this.panelMonthly.TabIndex = 11;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelMonthly.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // spinMontlyEveryMonthsSpecific
            // 
            this.spinMontlyEveryMonthsSpecific.Location = new System.Drawing.Point(158, 19);
            this.spinMontlyEveryMonthsSpecific.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinMontlyEveryMonthsSpecific.Name = "spinMontlyEveryMonthsSpecific";
            this.spinMontlyEveryMonthsSpecific.Size = new System.Drawing.Size(42, 20);
            this.spinMontlyEveryMonthsSpecific.TabIndex = 15;
            this.spinMontlyEveryMonthsSpecific.TabStop = false;
            this.spinMontlyEveryMonthsSpecific.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinMontlyEveryMonthsLogical
            // 
            this.spinMontlyEveryMonthsLogical.Location = new System.Drawing.Point(325, 45);
            this.spinMontlyEveryMonthsLogical.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinMontlyEveryMonthsLogical.Name = "spinMontlyEveryMonthsLogical";
            this.spinMontlyEveryMonthsLogical.Size = new System.Drawing.Size(51, 20);
            this.spinMontlyEveryMonthsLogical.TabIndex = 14;
            this.spinMontlyEveryMonthsLogical.TabStop = false;
            this.spinMontlyEveryMonthsLogical.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spinMonthlyDaySpecific
            // 
            this.spinMonthlyDaySpecific.Location = new System.Drawing.Point(67, 17);
            this.spinMonthlyDaySpecific.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.spinMonthlyDaySpecific.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinMonthlyDaySpecific.Name = "spinMonthlyDaySpecific";
            this.spinMonthlyDaySpecific.Size = new System.Drawing.Size(42, 20);
            this.spinMonthlyDaySpecific.TabIndex = 15;
            this.spinMonthlyDaySpecific.TabStop = false;
            this.spinMonthlyDaySpecific.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioMonthlyLogical
            // 
            this.radioMonthlyLogical.Location = new System.Drawing.Point(16, 45);
            this.radioMonthlyLogical.Name = "radioMonthlyLogical";
            this.radioMonthlyLogical.Size = new System.Drawing.Size(38, 18);
            this.radioMonthlyLogical.TabIndex = 0;
            this.radioMonthlyLogical.Text = "The";
            // 
            // radioMonthlySpecific
            // 
            this.radioMonthlySpecific.Location = new System.Drawing.Point(16, 19);
            this.radioMonthlySpecific.Name = "radioMonthlySpecific";
            this.radioMonthlySpecific.Size = new System.Drawing.Size(39, 18);
            this.radioMonthlySpecific.TabIndex = 0;
            this.radioMonthlySpecific.Text = "Day";
            // 
            // radLabel10
            // 
            this.radLabel10.Location = new System.Drawing.Point(202, 19);
            this.radLabel10.Name = "radLabel10";
            this.radLabel10.Size = new System.Drawing.Size(51, 18);
            this.radLabel10.TabIndex = 10;
            this.radLabel10.Text = "month(s)";
            // 
            // radLabel7
            // 
            this.radLabel7.Location = new System.Drawing.Point(378, 45);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(51, 18);
            this.radLabel7.TabIndex = 10;
            this.radLabel7.Text = "month(s)";
            // 
            // radLabel8
            // 
            this.radLabel8.Location = new System.Drawing.Point(277, 45);
            this.radLabel8.Name = "radLabel8";
            this.radLabel8.Size = new System.Drawing.Size(46, 18);
            this.radLabel8.TabIndex = 10;
            this.radLabel8.Text = "of every";
            this.radLabel8.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // radLabel5
            // 
            this.radLabel5.Location = new System.Drawing.Point(110, 19);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(46, 18);
            this.radLabel5.TabIndex = 10;
            this.radLabel5.Text = "of every";
            this.radLabel5.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboMonthlyDay
            // 
            this.comboMonthlyDay.Location = new System.Drawing.Point(159, 45);
            this.comboMonthlyDay.Name = "comboMonthlyDay";
            this.comboMonthlyDay.Size = new System.Drawing.Size(116, 20);
            this.comboMonthlyDay.TabIndex = 7;
            this.comboMonthlyDay.Text = "MonthlyDay";
            // 
            // comboMonthlyOccurrence
            // 
            this.comboMonthlyOccurrence.Location = new System.Drawing.Point(64, 45);
            this.comboMonthlyOccurrence.Name = "comboMonthlyOccurrence";
            this.comboMonthlyOccurrence.Size = new System.Drawing.Size(90, 20);
            this.comboMonthlyOccurrence.TabIndex = 7;
            this.comboMonthlyOccurrence.Text = "MonthlyOccurrence";
            // 
            // panelYearly
            // 
            this.panelYearly.Controls.Add(this.radioYearlyLogical);
            this.panelYearly.Controls.Add(this.radioYearlySpecific);
            this.panelYearly.Controls.Add(this.spinYearlyDaySpecific);
            this.panelYearly.Controls.Add(this.comboYearlyMonth);
            this.panelYearly.Controls.Add(this.comboYearlyDay);
            this.panelYearly.Controls.Add(this.comboYearlyMonthSpecific);
            this.panelYearly.Controls.Add(this.radLabel9);
            this.panelYearly.Controls.Add(this.comboYearlyOccurrence);
            this.panelYearly.Location = new System.Drawing.Point(96, 21);
            this.panelYearly.Name = "panelYearly";
            this.panelYearly.Size = new System.Drawing.Size(421, 90);
            this.panelYearly.TabIndex = 11;
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelYearly.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            // 
            // radioYearlyLogical
            // 
            this.radioYearlyLogical.Location = new System.Drawing.Point(16, 44);
            this.radioYearlyLogical.Name = "radioYearlyLogical";
            this.radioYearlyLogical.Size = new System.Drawing.Size(38, 18);
            this.radioYearlyLogical.TabIndex = 0;
            this.radioYearlyLogical.Text = "The";
            // 
            // radioYearlySpecific
            // 
            this.radioYearlySpecific.Location = new System.Drawing.Point(16, 16);
            this.radioYearlySpecific.Name = "radioYearlySpecific";
            this.radioYearlySpecific.Size = new System.Drawing.Size(47, 18);
            this.radioYearlySpecific.TabIndex = 0;
            this.radioYearlySpecific.Text = "Every";
            // 
            // spinYearlyDaySpecific
            // 
            this.spinYearlyDaySpecific.Location = new System.Drawing.Point(196, 16);
            this.spinYearlyDaySpecific.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.spinYearlyDaySpecific.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinYearlyDaySpecific.Name = "spinYearlyDaySpecific";
            this.spinYearlyDaySpecific.Size = new System.Drawing.Size(42, 20);
            this.spinYearlyDaySpecific.TabIndex = 13;
            this.spinYearlyDaySpecific.TabStop = false;
            this.spinYearlyDaySpecific.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // comboYearlyMonth
            // 
            this.comboYearlyMonth.Location = new System.Drawing.Point(298, 44);
            this.comboYearlyMonth.Name = "comboYearlyMonth";
            this.comboYearlyMonth.Size = new System.Drawing.Size(116, 20);
            this.comboYearlyMonth.TabIndex = 7;
            this.comboYearlyMonth.Text = "YearlyMonth";
            // 
            // comboYearlyDay
            // 
            this.comboYearlyDay.Location = new System.Drawing.Point(161, 44);
            this.comboYearlyDay.Name = "comboYearlyDay";
            this.comboYearlyDay.Size = new System.Drawing.Size(116, 20);
            this.comboYearlyDay.TabIndex = 7;
            this.comboYearlyDay.Text = "YearlyDay";
            // 
            // comboYearlyMonthSpecific
            // 
            this.comboYearlyMonthSpecific.Location = new System.Drawing.Point(66, 16);
            this.comboYearlyMonthSpecific.Name = "comboYearlyMonthSpecific";
            this.comboYearlyMonthSpecific.Size = new System.Drawing.Size(116, 20);
            this.comboYearlyMonthSpecific.TabIndex = 7;
            this.comboYearlyMonthSpecific.Text = "YearlyMonthSpecific";
            // 
            // radLabel9
            // 
            this.radLabel9.Location = new System.Drawing.Point(279, 44);
            this.radLabel9.Name = "radLabel9";
            this.radLabel9.Size = new System.Drawing.Size(16, 18);
            this.radLabel9.TabIndex = 10;
            this.radLabel9.Text = "of";
            this.radLabel9.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboYearlyOccurrence
            // 
            this.comboYearlyOccurrence.Location = new System.Drawing.Point(66, 42);
            this.comboYearlyOccurrence.Name = "comboYearlyOccurrence";
            this.comboYearlyOccurrence.Size = new System.Drawing.Size(88, 20);
            this.comboYearlyOccurrence.TabIndex = 7;
            this.comboYearlyOccurrence.Text = "YearlyOccurrence";
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.labelOffsetDays);
            this.radGroupBox1.Controls.Add(this.spinOffset);
            this.radGroupBox1.Controls.Add(this.radLabel2);
            this.radGroupBox1.Controls.Add(this.chkOffset);
            this.radGroupBox1.Controls.Add(this.panelPattern);
            this.radGroupBox1.Controls.Add(this.comboRange);
            this.radGroupBox1.Controls.Add(this.spinRecurrenceTimes);
            this.radGroupBox1.Controls.Add(this.dtpRecurrenceEnd);
            this.radGroupBox1.Controls.Add(this.panelMonthly);
            this.radGroupBox1.Controls.Add(this.panelWeekly);
            this.radGroupBox1.Controls.Add(this.panelYearly);
            this.radGroupBox1.Controls.Add(this.panelDaily);
            this.radGroupBox1.HeaderText = " Schedule & Recurrence Pattern ";
            this.radGroupBox1.Location = new System.Drawing.Point(12, 38);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.radGroupBox1.Size = new System.Drawing.Size(524, 211);
            this.radGroupBox1.TabIndex = 12;
            this.radGroupBox1.Text = " Schedule & Recurrence Pattern ";
            // 
            // labelOffsetDays
            // 
            this.labelOffsetDays.Location = new System.Drawing.Point(352, 114);
            this.labelOffsetDays.Name = "labelOffsetDays";
            this.labelOffsetDays.Size = new System.Drawing.Size(31, 18);
            this.labelOffsetDays.TabIndex = 14;
            this.labelOffsetDays.Text = "days.";
            // 
            // spinOffset
            // 
            this.spinOffset.Location = new System.Drawing.Point(298, 113);
            this.spinOffset.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.spinOffset.Name = "spinOffset";
            this.spinOffset.Size = new System.Drawing.Size(51, 20);
            this.spinOffset.TabIndex = 13;
            this.spinOffset.TabStop = false;
            // 
            // chkOffset
            // 
            this.chkOffset.Location = new System.Drawing.Point(112, 115);
            this.chkOffset.Name = "chkOffset";
            this.chkOffset.Size = new System.Drawing.Size(182, 18);
            this.chkOffset.TabIndex = 12;
            this.chkOffset.Text = "Offset this recurrence pattern by";
            this.chkOffset.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkOffset_ToggleStateChanged);
            // 
            // rgvExceptions
            // 
            this.rgvExceptions.Location = new System.Drawing.Point(17, 89);
            this.rgvExceptions.Name = "rgvExceptions";
            this.rgvExceptions.Size = new System.Drawing.Size(494, 153);
            this.rgvExceptions.TabIndex = 13;
            this.rgvExceptions.Text = "radGridView1";
            // 
            // groupExceptions
            // 
            this.groupExceptions.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupExceptions.Controls.Add(this.labelDescription);
            this.groupExceptions.Controls.Add(this.btnDeleteException);
            this.groupExceptions.Controls.Add(this.btnAddException);
            this.groupExceptions.Controls.Add(this.dtpExceptionEnd);
            this.groupExceptions.Controls.Add(this.rgvExceptions);
            this.groupExceptions.Controls.Add(this.dtpExceptionStart);
            this.groupExceptions.Controls.Add(this.chkRangeException);
            this.groupExceptions.HeaderText = " Recurrence Exceptions ";
            this.groupExceptions.Location = new System.Drawing.Point(13, 346);
            this.groupExceptions.Name = "groupExceptions";
            this.groupExceptions.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.groupExceptions.Size = new System.Drawing.Size(524, 286);
            this.groupExceptions.TabIndex = 14;
            this.groupExceptions.Text = " Recurrence Exceptions ";
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(17, 254);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(358, 18);
            this.labelDescription.TabIndex = 15;
            this.labelDescription.Text = "This section allows you to specify dates that recurrences will not occur.";
            ((Telerik.WinControls.UI.RadLabelElement)(this.labelDescription.GetChildAt(0))).Text = "This section allows you to specify dates that recurrences will not occur.";
            ((Telerik.WinControls.UI.RadLabelElement)(this.labelDescription.GetChildAt(0))).ForeColor = System.Drawing.Color.Navy;
            ((Telerik.WinControls.Primitives.FillPrimitive)(this.labelDescription.GetChildAt(0).GetChildAt(0))).ForeColor = System.Drawing.Color.Navy;
            // 
            // btnDeleteException
            // 
            this.btnDeleteException.Location = new System.Drawing.Point(362, 59);
            this.btnDeleteException.Name = "btnDeleteException";
            this.btnDeleteException.Size = new System.Drawing.Size(149, 24);
            this.btnDeleteException.TabIndex = 14;
            this.btnDeleteException.Text = "Delete Selected Exception";
            this.btnDeleteException.Click += new System.EventHandler(this.btnDeleteException_Click);
            // 
            // btnAddException
            // 
            this.btnAddException.Location = new System.Drawing.Point(220, 59);
            this.btnAddException.Name = "btnAddException";
            this.btnAddException.Size = new System.Drawing.Size(110, 24);
            this.btnAddException.TabIndex = 14;
            this.btnAddException.Text = "Add Exception";
            this.btnAddException.Click += new System.EventHandler(this.btnAddException_Click);
            // 
            // dtpExceptionEnd
            // 
            this.dtpExceptionEnd.Location = new System.Drawing.Point(17, 59);
            this.dtpExceptionEnd.Name = "dtpExceptionEnd";
            this.dtpExceptionEnd.Size = new System.Drawing.Size(189, 20);
            this.dtpExceptionEnd.TabIndex = 8;
            this.dtpExceptionEnd.TabStop = false;
            this.dtpExceptionEnd.Text = "Wednesday, January 8, 2014";
            this.dtpExceptionEnd.Value = new System.DateTime(2014, 1, 8, 12, 6, 49, 248);
            // 
            // dtpExceptionStart
            // 
            this.dtpExceptionStart.Location = new System.Drawing.Point(17, 27);
            this.dtpExceptionStart.Name = "dtpExceptionStart";
            this.dtpExceptionStart.Size = new System.Drawing.Size(189, 20);
            this.dtpExceptionStart.TabIndex = 8;
            this.dtpExceptionStart.TabStop = false;
            this.dtpExceptionStart.Text = "Wednesday, January 8, 2014";
            this.dtpExceptionStart.Value = new System.DateTime(2014, 1, 8, 12, 6, 49, 248);
            // 
            // chkRangeException
            // 
            this.chkRangeException.Location = new System.Drawing.Point(220, 29);
            this.chkRangeException.Name = "chkRangeException";
            this.chkRangeException.Size = new System.Drawing.Size(103, 18);
            this.chkRangeException.TabIndex = 12;
            this.chkRangeException.Text = "Range exception";
            this.chkRangeException.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkRangeException_ToggleStateChanged);
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.comboExecuteBehavior);
            this.radGroupBox2.HeaderText = " Schedule & Recurrence Execute Optons ";
            this.radGroupBox2.Location = new System.Drawing.Point(12, 265);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.radGroupBox2.Size = new System.Drawing.Size(525, 65);
            this.radGroupBox2.TabIndex = 15;
            this.radGroupBox2.Text = " Schedule & Recurrence Execute Optons ";
            // 
            // comboExecuteBehavior
            // 
            this.comboExecuteBehavior.Location = new System.Drawing.Point(17, 28);
            this.comboExecuteBehavior.Name = "comboExecuteBehavior";
            this.comboExecuteBehavior.Size = new System.Drawing.Size(209, 20);
            this.comboExecuteBehavior.TabIndex = 7;
            this.comboExecuteBehavior.Text = "Execute Behavior";
            // 
            // frmCampaignRecurrence
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 681);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.groupExceptions);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.radLabel1);
            this.Controls.Add(this.tpkFirstOccurrenceTime);
            this.Controls.Add(this.dtpFirstOccurenceDate);
            this.Controls.Add(this.btnOK);
            this.Name = "frmCampaignRecurrence";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "frmCampaignRecurrence";
            this.Load += new System.EventHandler(this.frmCampaignRecurrence_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceDaily)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceWeekly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceMonthly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceYearly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPattern)).EndInit();
            this.panelPattern.ResumeLayout(false);
            this.panelPattern.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceNone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioRecurrenceSingle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioDailyEveryDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioDailyEveryWeekday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelDaily)).EndInit();
            this.panelDaily.ResumeLayout(false);
            this.panelDaily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinDailyEveryDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRecurrenceTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpFirstOccurenceDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tpkFirstOccurrenceTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpRecurrenceEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelWeekly)).EndInit();
            this.panelWeekly.ResumeLayout(false);
            this.panelWeekly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinWeeklyEvery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWeeklyday1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelMonthly)).EndInit();
            this.panelMonthly.ResumeLayout(false);
            this.panelMonthly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMontlyEveryMonthsSpecific)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMontlyEveryMonthsLogical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMonthlyDaySpecific)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioMonthlyLogical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioMonthlySpecific)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboMonthlyDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboMonthlyOccurrence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelYearly)).EndInit();
            this.panelYearly.ResumeLayout(false);
            this.panelYearly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioYearlyLogical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioYearlySpecific)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinYearlyDaySpecific)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyMonthSpecific)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboYearlyOccurrence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelOffsetDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvExceptions.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvExceptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupExceptions)).EndInit();
            this.groupExceptions.ResumeLayout(false);
            this.groupExceptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDeleteException)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddException)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExceptionEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpExceptionStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRangeException)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboExecuteBehavior)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Telerik.WinControls.UI.RadRadioButton radioRecurrenceDaily;
        private Telerik.WinControls.UI.RadRadioButton radioRecurrenceWeekly;
        private Telerik.WinControls.UI.RadRadioButton radioRecurrenceMonthly;
        private Telerik.WinControls.UI.RadRadioButton radioRecurrenceYearly;
        private Telerik.WinControls.UI.RadPanel panelPattern;
        private Telerik.WinControls.UI.RadRadioButton radioDailyEveryDays;
        private Telerik.WinControls.UI.RadRadioButton radioDailyEveryWeekday;
        private Telerik.WinControls.UI.RadPanel panelDaily;
        private Telerik.WinControls.UI.RadSpinEditor spinRecurrenceTimes;
        private Telerik.WinControls.UI.RadButton btnOK;
        private Telerik.WinControls.UI.RadDropDownList comboRange;
        private Telerik.WinControls.UI.RadRadioButton radioRecurrenceSingle;
        private Telerik.WinControls.UI.RadDateTimePicker dtpFirstOccurenceDate;
        private Telerik.WinControls.UI.RadTimePicker tpkFirstOccurrenceTime;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadLabel radLabel2;
        private Telerik.WinControls.UI.RadDateTimePicker dtpRecurrenceEnd;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private Telerik.WinControls.UI.RadPanel panelWeekly;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday7;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday6;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday5;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday4;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday3;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday2;
        private Telerik.WinControls.UI.RadCheckBox chkWeeklyday1;
        private Telerik.WinControls.UI.RadPanel panelMonthly;
        private Telerik.WinControls.UI.RadRadioButton radioMonthlySpecific;
        private Telerik.WinControls.UI.RadLabel radLabel5;
        private Telerik.WinControls.UI.RadRadioButton radioMonthlyLogical;
        private Telerik.WinControls.UI.RadRadioButton radioYearlyLogical;
        private Telerik.WinControls.UI.RadRadioButton radioYearlySpecific;
        private Telerik.WinControls.UI.RadDropDownList comboMonthlyOccurrence;
        private Telerik.WinControls.UI.RadLabel radLabel6;
        private Telerik.WinControls.UI.RadPanel panelYearly;
        private Telerik.WinControls.UI.RadDropDownList comboYearlyMonth;
        private Telerik.WinControls.UI.RadDropDownList comboYearlyDay;
        private Telerik.WinControls.UI.RadDropDownList comboYearlyMonthSpecific;
        private Telerik.WinControls.UI.RadDropDownList comboYearlyOccurrence;
        private Telerik.WinControls.UI.RadLabel radLabel7;
        private Telerik.WinControls.UI.RadDropDownList comboMonthlyDay;
        private Telerik.WinControls.UI.RadLabel radLabel8;
        private Telerik.WinControls.UI.RadLabel radLabel9;
        private Telerik.WinControls.UI.RadLabel radLabel10;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadLabel labelOffsetDays;
        private Telerik.WinControls.UI.RadSpinEditor spinOffset;
        private Telerik.WinControls.UI.RadCheckBox chkOffset;
        private Telerik.WinControls.UI.RadGridView rgvExceptions;
        private Telerik.WinControls.UI.RadGroupBox groupExceptions;
        private Telerik.WinControls.UI.RadSpinEditor spinDailyEveryDays;
        private Telerik.WinControls.UI.RadSpinEditor spinWeeklyEvery;
        private Telerik.WinControls.UI.RadSpinEditor spinMontlyEveryMonthsLogical;
        private Telerik.WinControls.UI.RadSpinEditor spinMontlyEveryMonthsSpecific;
        private Telerik.WinControls.UI.RadSpinEditor spinMonthlyDaySpecific;
        private Telerik.WinControls.UI.RadSpinEditor spinYearlyDaySpecific;
        private Telerik.WinControls.UI.RadRadioButton radioRecurrenceNone;
        private Telerik.WinControls.UI.RadButton btnDeleteException;
        private Telerik.WinControls.UI.RadButton btnAddException;
        private Telerik.WinControls.UI.RadDateTimePicker dtpExceptionEnd;
        private Telerik.WinControls.UI.RadDateTimePicker dtpExceptionStart;
        private Telerik.WinControls.UI.RadCheckBox chkRangeException;
        private Telerik.WinControls.UI.RadLabel labelDescription;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private Telerik.WinControls.UI.RadDropDownList comboExecuteBehavior;
	}
}
