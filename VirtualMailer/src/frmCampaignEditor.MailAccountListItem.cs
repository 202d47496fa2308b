/*
 * Holds a mail account's ID, name and optional creation time as a private item type nested in the
 * campaign editor form.
 */
using HtmlAgilityPack;
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.Drawing.Drawing2D;
using System.Net.Mail;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;
using VirtualMailer.Services;
using System.Windows;

namespace VirtualMailer
{
    public partial class frmCampaignEditor : RadForm
    {
        private sealed class MailAccountListItem
        {
            internal int ID { get; set; }
            internal string AccountName { get; set; }
            /// <summary>
            /// May be null, so readers must handle a missing creation time.
            /// </summary>
            internal DateTime? Created { get; set; }
        }
    }
}
