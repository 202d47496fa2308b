/*
 * Preferences dialog centred on its parent window; its Load handler is empty.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace VirtualMailer
{
    public partial class frmPreferences : RadForm
    {
        public frmPreferences()
        {
            InitializeComponent();
        }

        private void frmPreferences_Load(object sender, EventArgs e)
        {

        }
    }
}
