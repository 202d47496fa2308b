/*
 * Holds one campaign image as raw bytes with a file name and content ID, tied to its campaign by
 * CampaignID.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace VirtualMailer
{
    public class CampaignImage
{
    public int ID { get; set; }
    public int CampaignID { get; set; }
    public string FileName { get; set; }
    public byte[] Content { get; set; }
    public string ContentID { get; set; }
    public virtual Campaign Campaign { get; set; }
}
}
