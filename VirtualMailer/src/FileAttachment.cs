/*
 * Describes a file attached to a campaign: its path, description, creation time and optional file
 * bytes. Both filling constructors set the same fields and stamp Created with local time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VirtualMailer
{
	[Serializable]
	public class FileAttachment
{
    public int ID { get; set; }
    public byte[] PhysicalFile { get; set; }
    public string Path { get; set; }
    public string Description { get; set; }
    public DateTime? Created { get; set; }
    public int CampaignID { get; set; }
    public int CampaignPassID { get; set; }
    public virtual Campaign Campaign { get; set; }

    /// <summary>
    /// Chains to the empty constructor. When getPhysicalFile is false, PhysicalFile is set to null,
    /// and Created takes the local clock through DateTime.Now.
    /// </summary>
    public FileAttachment(string filePath, int campaignID, string description = "", bool getPhysicalFile = false) : this()
    {
        if (getPhysicalFile == false)
        {
            this.PhysicalFile = null;
        }
        this.Path = filePath;
        this.Description = description;
            this.CampaignID = campaignID;
            this.Created = DateTime.Now;
   
    }

        /// <summary>
        /// Sets Path, Description, CampaignID and Created as the first overload does, with
        /// PhysicalFile cleared when getPhysicalFile is false.
        /// </summary>
        public FileAttachment(string filePath, int campaignID, string contentID, string description = "", bool getPhysicalFile = false) : this()
        {
            if (getPhysicalFile == false)
            {
                this.PhysicalFile = null;
            }
            this.Path = filePath;
            this.Description = description;
            this.CampaignID = campaignID;
            this.Created = DateTime.Now;
        }

        public FileAttachment()
        {

        }
}
}
