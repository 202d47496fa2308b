/*
 * Lists the stored mail accounts in a Telerik grid and lets the user open, create and delete them.
 * On load the form builds the grid columns, restores the saved filter-row preference and fills the
 * grid. PopulateMailAccountGrid reloads every row from the database, while the internal
 * PopulateMailAccountGridItem adds or refreshes a single row, so other code can push a saved
 * account back into the list. Row selection sets whether Delete is enabled, and the count label is
 * refreshed after loads, row updates, deletes and filter changes. New and double-click both open
 * the editor through MenuActions; New first passes a license check on the current account count.
 */
using Telerik.WinControls.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using VirtualMailer.Helpers;


namespace VirtualMailer
{
    public class frmMainMailAccounts : RadForm
    {
        #region Class Level Variables

        /// <summary>
        /// Designer container; Dispose releases it only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.UI.RadPanel panelTopSub;
        private Telerik.WinControls.UI.RadGridView rgvMailAccounts;
        private Telerik.WinControls.UI.RadButton btnNew;
        private Telerik.WinControls.UI.RadToggleButton btnFilter;
        private Telerik.WinControls.UI.RadButton btnDelete;
        private Telerik.WinControls.UI.RadLabel labelRecordCount;

        /// <summary>
        /// ID of the account whose editor is being opened, or -1 when none is opening; it blocks a
        /// second double-click from starting another load until the first call returns.
        /// </summary>
        private int loadingMailAccount = -1;

        #endregion

        #region Constructor

        public frmMainMailAccounts()
        {
            // Fonts are applied after InitializeComponent because the panel's child controls exist
            // only from then on.
            InitializeComponent();
            // Apply standard fonts to all controls after InitializeComponent
            VirtualMailer.Helpers.TelerikThemeHelper.ApplyStandardFontRecursive(this.panelTopSub, false);
        }

        #endregion

        #region Form Events

        private void frmMainMailAccounts_Load(object sender, EventArgs e)
        {
            #region Load Mail Account Grid
            // Column order here must match the value order passed to Rows.Add in
            // PopulateMailAccountGridItem. ID has width 0, so it stays in the row for lookups
            // without taking visible space.
            TelerikGridHelper gv = new TelerikGridHelper(rgvMailAccounts, true, true, false, 34);
            gv.GenerateGridviewTextColumn("ID", 0, "", false);
            gv.GenerateGridviewTextColumn("Account Name", 200, "", false);
            gv.GenerateGridviewTextColumn("Method", 100, "", false);
            gv.GenerateGridviewTextColumn("Campaigns", 80, "", false);
            gv.GenerateGridviewTextColumn("Server", 200, "", false);
            gv.GenerateGridviewTextColumn("Login Name", 160, "", false);
            gv.GenerateGridviewTextColumn("Port", 60, "", false);
            gv.GenerateGridviewDateColumn("Created", 120, "", false, false);
            this.rgvMailAccounts.AutoSizeRows = false;
            this.rgvMailAccounts.TableElement.RowHeight = 34;

            this.rgvMailAccounts.CellFormatting += rgvMailAccounts_CellFormatting;
            //set grid view to dock
            rgvMailAccounts.Dock = DockStyle.Fill;

            #region Filter Row Stuff
            // The filter row and filtering are switched together from one saved setting, so the
            // grid opens in the state the user last chose.
            this.rgvMailAccounts.EnableFiltering = VirtualMailer.Properties.Settings.Default.FilterRow_MailAccounts;
            this.btnFilter.ToggleState = VirtualMailer.Properties.Settings.Default.FilterRow_MailAccounts ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            this.rgvMailAccounts.ShowFilteringRow = VirtualMailer.Properties.Settings.Default.FilterRow_MailAccounts;
            #endregion

            btnFilter.ToggleStateChanged += btnFilter_ToggleStateChanged;
            this.rgvMailAccounts.FilterChanged += rgvMailAccounts_FilterChanged;
            // Delete is enabled or disabled each time the selection changes.
            this.rgvMailAccounts.SelectionChanged += (s, e) => SetControlState();

            PopulateMailAccountGrid();
            #endregion

        }

        private void rgvMailAccounts_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // Negative indexes mean header or filter cells, which are left alone.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                if (e.Column.Name == "server" || e.Column.Name == "login name" || e.Column.Name == "port")
                {
                    // Cells whose text is exactly "-" in the server, login and port columns are
                    // drawn gray.
                    if (e.CellElement.Text == "-")
                    {
                        e.CellElement.ForeColor = Color.Gray;
                        return;
                    }
                    else
                    {
                        // The fore colour is reset because the grid reuses cell elements while
                        // scrolling, so a gray colour would otherwise stay on a cell that now
                        // shows other text.
                        e.CellElement.ResetValue(Telerik.WinControls.VisualElement.ForeColorProperty, Telerik.WinControls.ValueResetFlags.Animation);
                        return;
                    }
                }
                else
                {
                    e.CellElement.ResetValue(Telerik.WinControls.VisualElement.ForeColorProperty, Telerik.WinControls.ValueResetFlags.Animation);
                }
            }
        }

        #endregion

        #region Grid Management

        private void PopulateMailAccountGrid()
        {
            //clear current grid
            this.rgvMailAccounts.Rows.Clear();


            #region Load Mail Accounts

            List<MailAccount> mailAccounts = new List<MailAccount>();

            using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
            {
                // Campaigns is eagerly included and ToList runs inside the using block, so each
                // account's campaign count is read before the context is disposed.
                mailAccounts = db.MailAccounts.Include("Campaigns").OrderBy(x => x.AccountName).ToList();
            }


            foreach (MailAccount mailAccount in mailAccounts)
            {
                //populate mail accounts
                PopulateMailAccountGridItem(mailAccount, false, false);
            }

            #endregion


            UpdateRecordCount();
            SetControlState();

        }

        /// <summary>
        /// With updateRowOnly the existing row holding the same ID is overwritten; otherwise a new
        /// row is appended. updateCount is false during bulk loads so the label is set once at the
        /// end.
        /// </summary>
        internal void PopulateMailAccountGridItem(MailAccount mailAccount, bool updateRowOnly, bool updateCount = true)
        {
            //Get all values up front
            string id = mailAccount.ID.ToString();
            string accountName = mailAccount.AccountName;
            SMTPType smtpType = (SMTPType)mailAccount.SendMethod;
            // The enum name becomes the display text with underscores turned into spaces, for
            // example Outlook_Interop shows as "Outlook Interop".
            string method = Enum.GetName(typeof(SMTPType), mailAccount.SendMethod).Replace("_", " ");
            string server = mailAccount.SMTPServer;
            string loginName = mailAccount.SMTPAuthUser;
            string port = mailAccount.SMTPPort.ToString();
            // These send methods do not use a server, login or port, so those cells are left blank
            // for them.
            switch (smtpType)
            {
                case SMTPType.Outlook_Interop:
                case SMTPType.Pickup_Directory:
                case SMTPType.Microsoft_Graph:
                    server = "";
                    loginName = "";
                    port = "";
                    break;
            }
            string campaigns = mailAccount.Campaigns != null ? mailAccount.Campaigns.Count.ToString() : "0";
            // Created must hold a value; reading Value of an empty nullable throws.
            DateTime created = mailAccount.Created.Value;

            if (updateRowOnly)
            {
                //Update existing row
                int accountId = mailAccount.ID;
                // When no row has a matching ID, nothing is changed and no row is added.
                foreach (GridViewRowInfo row in this.rgvMailAccounts.Rows)
                {
                    if (Convert.ToInt32(row.Cells["ID"].Value) == accountId)
                    {
                        row.Cells["Account Name"].Value = accountName;
                        row.Cells["Method"].Value = method;
                        row.Cells["Campaigns"].Value = campaigns;
                        row.Cells["Server"].Value = server;
                        row.Cells["Login Name"].Value = loginName;
                        row.Cells["Port"].Value = port;
                        row.Cells["Created"].Value = created;
                        break;
                    }
                }
            }
            else
            {
                this.rgvMailAccounts.Rows.Add(id, accountName, method, campaigns, server, loginName, port, created);
            }

            if (updateCount)
                UpdateRecordCount();

        }


        private void SetControlState()
        {
            btnDelete.Enabled = rgvMailAccounts.SelectedRows.Count > 0;
        }

        #endregion

        #region Grid Events

        private void rgvMailAccounts_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                // The ID is read from the hidden ID column of the clicked row.
                int mailAccountID = Convert.ToInt32(this.rgvMailAccounts.Rows[e.RowIndex].Cells["ID"].Value);

                //check if already own form
                foreach (Form ownedForm in Program.MainForm.OwnedForms)
                {
                    // An editor that is already open for this account is brought forward, restored
                    // from minimized first, instead of opening a second one.
                    if (ownedForm is frmSendAccountEditor editorForm && editorForm.MailAccountID == mailAccountID)
                    {
                        if (ownedForm.WindowState == FormWindowState.Minimized)
                        {
                            ownedForm.WindowState = FormWindowState.Normal;
                        }

                        ownedForm.Activate();

                        return;
                    }
                }

                if (loadingMailAccount == -1)
                {
                    try
                    {
                        loadingMailAccount = mailAccountID;
                        // The finally block clears the guard even if loading the editor throws, so
                        // later double-clicks still work.
                        MenuActions.LoadMailAccountEditor(mailAccountID, false);
                    }
                    finally
                    {
                        loadingMailAccount = -1;
                    }
                }
            }
        }

        #endregion

        #region Control Events

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Check mail account limit before opening editor
            int currentCount;
            using (ZenvaNoMailerEntities db = new ZenvaNoMailerEntities())
            {
                // Every stored account is counted, not just the rows visible under the current
                // filter.
                currentCount = db.MailAccounts.Count();
            }

            if (!Licensing.LicenseEnforcer.CanAddMailAccount(currentCount, this))
            {
                return;
            }

            // -1 asks the editor for a new account rather than an existing one.
            MenuActions.LoadMailAccountEditor(-1, false);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.rgvMailAccounts.SelectedRows.Count == 0)
            {
                return;
            }

            string message;
            if (this.rgvMailAccounts.SelectedRows.Count == 1)
            {
                // A single selection names the account in the prompt; several selections give only
                // their number.
                string name = this.rgvMailAccounts.SelectedRows[0].Cells["Account Name"].Value.ToString();
                message = "Are you sure you want to delete the Mail Account '" + name + "'?";
            }
            else
            {
                message = string.Format("Are you sure you want to delete the {0} selected Mail Accounts?", this.rgvMailAccounts.SelectedRows.Count);
            }

            if (MessageBoxHelper.Show(message, "Confirm Delete", MessageBoxButtons.YesNo, RadMessageIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            foreach (GridViewRowInfo row in this.rgvMailAccounts.SelectedRows)
            {
                // Rows stay in the grid while deleting, so the selection being looped over is not
                // changed; the grid is rebuilt afterwards.
                MailAccount.DeleteMailAccount(Convert.ToInt32(row.Cells["ID"].Value));
            }

            PopulateMailAccountGrid();
            UpdateRecordCount();
        }

        #endregion

        #region Filter Rows

        private void btnFilter_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            // Turning the filter row off also disables filtering, so hidden rows come back.
            bool showFilterRow = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;

            this.rgvMailAccounts.ShowFilteringRow = showFilterRow;
            this.rgvMailAccounts.EnableFiltering = showFilterRow;

            // Save preference to settings
            VirtualMailer.Properties.Settings.Default.FilterRow_MailAccounts = showFilterRow;
            // Save writes the preference out so it is restored the next time the form loads.
            VirtualMailer.Properties.Settings.Default.Save();
        }

        private void rgvMailAccounts_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
        {
            UpdateRecordCount();
        }

        #endregion

        #region Helpers

        private void UpdateRecordCount()
        {
            // ChildRows holds only the rows that pass the current filter, so the label shows the
            // visible count, for example "3 Accounts" when 3 of 10 match.
            this.labelRecordCount.Text = string.Format("{0} Accounts", this.rgvMailAccounts.ChildRows.Count);
        }
        #endregion

        #region Windows Forms Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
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
            this.panelTopSub = new Telerik.WinControls.UI.RadPanel();
            this.labelRecordCount = new Telerik.WinControls.UI.RadLabel();
            this.btnNew = new Telerik.WinControls.UI.RadButton();
            this.btnDelete = new Telerik.WinControls.UI.RadButton();
            this.btnFilter = new Telerik.WinControls.UI.RadToggleButton();
            this.rgvMailAccounts = new Telerik.WinControls.UI.RadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).BeginInit();
            this.panelTopSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelRecordCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailAccounts.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTopSub
            // 
            this.panelTopSub.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panelTopSub.Controls.Add(this.labelRecordCount);
            this.panelTopSub.Controls.Add(this.btnNew);
            this.panelTopSub.Controls.Add(this.btnDelete);
            this.panelTopSub.Controls.Add(this.btnFilter);
            this.panelTopSub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopSub.Location = new System.Drawing.Point(0, 0);
            this.panelTopSub.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelTopSub.Name = "panelTopSub";
            this.panelTopSub.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.RootElement.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.panelTopSub.Size = new System.Drawing.Size(836, 50);
            this.panelTopSub.TabIndex = 6;
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTopSub.GetChildAt(0))).Text = "";
            ((Telerik.WinControls.UI.RadPanelElement)(this.panelTopSub.GetChildAt(0))).Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(1))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.Primitives.TextPrimitive)(this.panelTopSub.GetChildAt(0).GetChildAt(2))).Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            // 
            // labelRecordCount
            // 
            this.labelRecordCount.Location = new System.Drawing.Point(12, 12);
            this.labelRecordCount.Name = "labelRecordCount";
            this.labelRecordCount.Size = new System.Drawing.Size(142, 26);
            this.labelRecordCount.TabIndex = 3;
            this.labelRecordCount.Text = "labelRecordCount";
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.BackColor = System.Drawing.Color.Transparent;
            this.btnNew.Location = new System.Drawing.Point(664, 6);
            this.btnNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(160, 37);
            this.btnNew.TabIndex = 0;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.Location = new System.Drawing.Point(495, 6);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(160, 37);
            this.btnDelete.TabIndex = 0;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnFilter.Location = new System.Drawing.Point(326, 6);
            this.btnFilter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(160, 37);
            this.btnFilter.TabIndex = 1;
            this.btnFilter.Text = "Filter Row";
            this.btnFilter.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.btnFilter_ToggleStateChanged);
            // 
            // rgvMailAccounts
            // 
            this.rgvMailAccounts.Location = new System.Drawing.Point(148, 169);
            this.rgvMailAccounts.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rgvMailAccounts.Name = "rgvMailAccounts";
            this.rgvMailAccounts.Size = new System.Drawing.Size(360, 231);
            this.rgvMailAccounts.TabIndex = 7;
            this.rgvMailAccounts.Text = "radGridView1";
            this.rgvMailAccounts.CellDoubleClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgvMailAccounts_CellDoubleClick);
            // 
            // frmMainMailAccounts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 538);
            this.Controls.Add(this.rgvMailAccounts);
            this.Controls.Add(this.panelTopSub);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmMainMailAccounts";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "frmMainMailAccounts";
            this.Load += new System.EventHandler(this.frmMainMailAccounts_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelTopSub)).EndInit();
            this.panelTopSub.ResumeLayout(false);
            this.panelTopSub.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.labelRecordCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailAccounts.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvMailAccounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
