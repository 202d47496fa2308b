/*
 * Sets up the master encryption key, either by generating a new AES-256 key and IV or by decoding
 * a pasted Base64 blob, then passes both to KeyStore.SaveKeys and closes with DialogResult.OK. The
 * two radio buttons switch the shared text box and action button between modes. In generate mode
 * the action button's caption doubles as the step state: the first click generates, and the second
 * click saves after a backup confirmation. Both paths fill _generatedKey and _generatedIV before
 * SaveAndClose reads them, and the blob layout is always IV (16 bytes) followed by key (32 bytes).
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;

namespace VirtualMailer.Helpers
{
    public partial class frmKeyProvision : RadForm
    {
        /// <summary>
        /// Set by GenerateNewKey or by the import branch of btnAction_Click; SaveAndClose reads
        /// both fields, so they must be filled before it runs.
        /// </summary>
        private byte[] _generatedKey;
        private byte[] _generatedIV;

        public frmKeyProvision()
        {
            // Runs after InitializeComponent, so these values replace the designer's settings.
            InitializeComponent();
            this.Text = "VirtualMailer - Encryption Key Setup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ControlBox = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            lnkHelp.LinkColor = VirtualMailer.Classes.AppTheme.PrimaryTextColor;
        }

        private void btnGenerate_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs e)
        {
            // ToggleStateChanged fires on both the button turning on and the other turning off;
            // the IsChecked guard lets only the newly selected mode act. Resetting the caption to
            // "Generate Key" restarts the two-step flow and clearing the text drops any key
            // already shown.
            if (btnGenerate.IsChecked)
            {
                // 1. Generate Mode
                txtKeyDisplay.ReadOnly = true;
                txtKeyDisplay.Text = "";
                btnAction.Text = "Generate Key";
                lblWarning.Visible = true;
            }
        }

        private void btnImport_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs e)
        {
            if (btnImport.IsChecked)
            {
                // 2. Import Mode
                txtKeyDisplay.ReadOnly = false;
                txtKeyDisplay.Text = "";
                txtKeyDisplay.NullText = "Paste your Base64 Master Key here...";
                // The doubled ampersand displays as a single "&". Any caption change here or at
                // 207 and 233 must stay in step with the string compared in btnAction_Click.
                btnAction.Text = "Validate && Save";
                lblWarning.Visible = false;
            }
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            if (btnGenerate.IsChecked)
            {
                // The caption is the only record of which step the generate flow is on, so this
                // string must match the one set when generate mode is selected.
                if (btnAction.Text == "Generate Key")
                {
                    // Perform Generation
                    GenerateNewKey();
                    btnAction.Text = "Save && Continue";
                }
                else
                {
                    // User clicked "Save & Continue"

                    // ** IMPORTANT: Confirm backup **
                    if (MessageBoxHelper.Show("Have you backed up this key?",
                        "Confirm Backup", MessageBoxButtons.YesNo, RadMessageIcon.Exclamation) == DialogResult.Yes)
                    {
                        // Answering No leaves the key on screen and the caption as "Save &
                        // Continue", so the user can back it up and click again.
                        SaveAndClose();
                    }
                }
            }
            else
            {
                // Import Mode
                try
                {
                    // Trim removes whitespace around a paste; malformed Base64 throws and lands in
                    // the catch below. A 64-character string decodes to 48 bytes.
                    byte[] importedBlob = Convert.FromBase64String(txtKeyDisplay.Text.Trim());

                    // Validation Logic
                    if (importedBlob.Length == 48)
                    {
                        // Format: [IV (16)] + [Key (32)]
                        _generatedIV = new byte[16];
                        _generatedKey = new byte[32];
                        // Bytes 0–15 become the IV and 16–47 the key, matching the order
                        // GenerateNewKey writes.
                        Array.Copy(importedBlob, 0, _generatedIV, 0, 16);
                        Array.Copy(importedBlob, 16, _generatedKey, 0, 32);
                    }
                    else if (importedBlob.Length == 32)
                    {
                        // Handle "Key Only" input by asking user
                        if (MessageBoxHelper.Show("You have provided a valid Master Key (32 bytes), but the Initialization Vector (IV) is missing.\n\n" +
                                        "• YES: Generate a NEW Random IV (Safe for clean installs).\n" +
                                        "• NO: Cancel (I need to match an existing IV for Restore/Multi-User).",
                            "Missing IV Detected",
                            MessageBoxButtons.YesNo,
                            RadMessageIcon.Question) == DialogResult.Yes)
                        {
                            // Safe Fallback: Generate valid standard key with Random IV
                            using (Aes aesGen = Aes.Create())
                            {
                                // An AES IV is one 16-byte block; the pasted 32 bytes are used
                                // unchanged as the key.
                                aesGen.GenerateIV();
                                _generatedIV = aesGen.IV;
                            }
                            _generatedKey = importedBlob;
                        }
                        else
                        {
                            return; // User cancelled manual mismatch, stay on screen
                        }
                    }
                    else
                    {
                        // Any other length, including an empty paste (0 bytes), ends here without
                        // saving.
                        MessageBoxHelper.Show(
                            $"Invalid Key Length: {importedBlob.Length} bytes.\nExpected: 48 bytes (Key+IV) or 32 bytes (Key only).",
                            "Error",
                            MessageBoxButtons.OK,
                            RadMessageIcon.Error);
                        return;
                    }

                    SaveAndClose();
                }
                catch
                {
                    // SaveAndClose catches its own exceptions, so failures reported here come from
                    // decoding or the checks above.
                    MessageBoxHelper.Show("Invalid Base64 String.", "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
                }
            }
        }

        private void lnkHelp_Click(object sender, EventArgs e)
        {
            MessageBoxHelper.Show(
                    "The database stores encrypted passwords. To read them, this application needs a Master Key.\n\n" +
                    "- Security: We don't store the key in the code (decompilation risk).\n" +
                    "- Safety: We encrypt it locally (DPAPI) so others can't steal it from your disk.\n" +
                    "- Recovery: Since it's unique to you, you MUST backup the 'Raw Key' string to restore access on a new PC.",
                    "About Master Key", MessageBoxButtons.OK, RadMessageIcon.Info);
        }

        private void GenerateNewKey()
        {
            using (Aes aes = Aes.Create())
            {
                // Setting KeySize before GenerateKey yields a 32-byte key.
                aes.KeySize = 256;
                aes.GenerateKey();
                aes.GenerateIV(); // IMPORTANT: Generate EXACTLY 16 bytes
                _generatedKey = aes.Key; // 32 bytes
                _generatedIV = aes.IV;   // 16 bytes
            }

            // Create combined blob: [IV] + [Key]
            byte[] fullBlob = new byte[_generatedIV.Length + _generatedKey.Length];
            Array.Copy(_generatedIV, 0, fullBlob, 0, _generatedIV.Length);
            Array.Copy(_generatedKey, 0, fullBlob, _generatedIV.Length, _generatedKey.Length);

            // 48 bytes encode to exactly 64 Base64 characters with no padding, which is what the
            // import path expects back.
            string base64Key = Convert.ToBase64String(fullBlob);
            txtKeyDisplay.Text = base64Key;
        }

        private void SaveAndClose()
        {
            // If saving throws, the form stays open with DialogResult unchanged, so the user can
            // retry.
            try
            {
                // Save the key and close
                KeyStore.SaveKeys(_generatedKey, _generatedIV);

                // Lets the caller of ShowDialog detect that a key was saved.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Show(
                    $"Error saving key: {ex.Message}",
                    "Error",
                    MessageBoxButtons.OK,
                    RadMessageIcon.Error);
            }
        }
    }
}
