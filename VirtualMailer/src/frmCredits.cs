/*
 * Shows credits text read from a resource embedded in the executing assembly, in a read-only box,
 * once the form loads and the current theme is applied. A missing resource or any read error puts
 * a message in the box instead, so the dialog always opens with some text.
 */
using System;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;

namespace VirtualMailer
{
    public partial class frmCredits : RadForm
    {
        public frmCredits()
        {
            InitializeComponent();
        }

        private void frmCredits_Load(object sender, EventArgs e)
        {
            AppTheme.ApplyTheme(AppTheme.CurrentTheme);
            LoadCredits();
        }

        private void LoadCredits()
        {
            try
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string resourceName = "VirtualMailer.Resources.Credits.txt";

                // GetManifestResourceStream returns null, not an exception, when no resource has
                // this name, which the else branch below handles.
                using (var stream = assembly.GetManifestResourceStream(resourceName))
                {
                    if (stream != null)
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            txtCredits.Text = reader.ReadToEnd();
                        }
                    }
                    else
                    {
                        txtCredits.Text = "Credits resource not found.";
                    }
                }
            }
            catch (Exception ex)
            {
                txtCredits.Text = "Error loading credits: " + ex.Message;
            }

            // Scroll back to the top
            txtCredits.SelectionStart = 0;
            // This runs after every outcome, including both fallback messages, so the box opens
            // showing its first line.
            txtCredits.ScrollToCaret();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
