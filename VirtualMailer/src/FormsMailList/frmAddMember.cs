using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Helpers;

namespace VirtualMailer.FormsMailList
{
    /// <summary>
    /// Asks for the e-mail address of a member to add to CurrentMailingList and looks it up. A new
    /// address returns OK with ExistingContactID null; a stored contact returns its ID, so the
    /// caller opens that contact with the list membership pending. A contact already in the list
    /// can be opened as it is (OpenExistingContactEditorOnly).
    /// </summary>
    public partial class frmAddMember : RadForm
    {
        public MailingList CurrentMailingList { get; set; }
        public int? ExistingContactID { get; private set; }
        public bool OpenExistingContactEditorOnly { get; private set; }
        public string CapturedEmailAddress { get; private set; } = "";

        public frmAddMember()
        {
            InitializeComponent();
            TelerikThemeHelper.ConfigureRadFormControls(this);
        }

        private void frmAddMember_Load(object sender, EventArgs e)
        {
            topPanel.Text = "<html><b>Add Member</b><br />&nbsp;&nbsp;&nbsp;" + System.Net.WebUtility.HtmlEncode(CurrentMailingList?.Name ?? "") + "</html>";
            TelerikThemeHelper.ConfigureTopPanel(topPanel);
            txtEmail.TextChanged += (s, args) => btnOK.Enabled = EmailProperties.IsValidEmail(txtEmail.Text.Trim());
            btnOK.Enabled = false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string email = txtEmail.Text.Trim();
            try
            {
                using (var db = new ZenvaNoMailerEntities())
                {
                    string lowered = email.ToLower();
                    var contact = db.MailingListAddresses.FirstOrDefault(c => c.EmailAddress.ToLower() == lowered);
                    if (contact != null)
                    {
                        int listID = CurrentMailingList?.ID ?? 0;
                        if (db.MailingListMembers.Any(m => m.MailingListID == listID && m.MailingListAddressID == contact.ID))
                        {
                            // Already a member: the only thing left to do is to open the contact.
                            if (MessageBoxHelper.Show(this, email + " is already a member of this list.\n\nOpen the contact?", "Add Member", MessageBoxButtons.YesNo, RadMessageIcon.Question) != DialogResult.Yes)
                                return;
                            OpenExistingContactEditorOnly = true;
                        }
                        ExistingContactID = contact.ID;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.DisplayAndLogException(ex, "looking up the member's e-mail address");
                return;
            }

            CapturedEmailAddress = email;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
