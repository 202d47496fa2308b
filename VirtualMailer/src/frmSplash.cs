using System;
using System.Windows.Forms;
using VirtualMailer.Classes;
using VirtualMailer.Licensing;

namespace VirtualMailer
{
    public partial class frmSplash : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Set only in the constructor; every close path and the Credits button check it.
        /// </summary>
        internal bool isAboutBox;
        /// <summary>
        /// Added before and after the status text in lblVersion, which keeps centered alignment.
        /// </summary>
        private const string TextPadding = "                    ";

        public frmSplash(bool isAbout = false)
        {
            InitializeComponent();

            // Assign initialization parameter.
            this.isAboutBox = isAbout;

            // The splash screen has no chrome.
            this.FormElement.TitleBar.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            // Hide About window buttons when splash is in active use
            if (!isAbout)
            {
                this.btnCredits.Visible = false;
            }
            
            // Allow the form to receive key down.
            this.KeyPreview = true;
        }


        /// <summary>
        /// Allows the ESC key to close About window. Other click events also exist
        /// and will close the AboutBox when clicked.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyPreview, set in the constructor, sends keys here before the focused control; the
            // base call still raises KeyDown for other subscribers.
            base.OnKeyDown(e);

            // Check for escape.
            if (isAboutBox && (e.KeyCode == Keys.Escape))
                this.Close();
        }


        /// <summary>
        /// This handler and the seven click handlers below it act only in About mode, so clicks on
        /// the splash screen during startup do nothing.
        /// </summary>
        private void lblVersion_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void lblCopyRight_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void lblLicense_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void frmSplash_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void lblProduct_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void lblTagline_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }

        private void lblPromo_Click(object sender, EventArgs e)
        {
            if (isAboutBox)
            {
                this.Close();
            }
        }
        private void frmSplash_Load(object sender, EventArgs e)
        {
            this.BackColor = AppTheme.Base;
            this.lblCopyRight.Text = "© " + DateTime.Now.Year.ToString() + " Northwind Tools Inc. All rights reserved.";
            SetStatusText("Version: " + Application.ProductVersion);
            this.lblLicense.Text = LicenseManager.GetLicenseStatus();
        }

        internal void UpdateActivity(string activity)
        {
            SetStatusText(activity);
            // Update repaints at once, so the new text shows even while the caller keeps the UI
            // thread busy and messages are not pumped.
            this.Update();
        }

        private void SetStatusText(string text)
        {
            this.lblVersion.AutoSize = false;
            this.lblVersion.Text = TextPadding + text + TextPadding;
        }

        private void btnCredits_Click(object sender, EventArgs e)
        {
            if (this.isAboutBox)
            {
                // A form shown with ShowDialog is not disposed when it closes, so the using block
                // releases it after the dialog returns.
                using (frmCredits credits = new frmCredits())
                {
                    credits.ShowDialog(this);
                }
            }
        }
    }
}
