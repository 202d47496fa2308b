/*
 * Entity for an email template, holding its HTML content, preview image, created and modified
 * dates, a system-template flag and its attachments.
 */
namespace VirtualMailer
{
    using System;
    using System.Collections.Generic;
    
    public class Template
    {
        public Template()
        {
            // The attachment set starts empty, so a new template never has a null collection.
            this.TemplateAttachments = new HashSet<TemplateAttachment>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ContentHTML { get; set; }
        public byte[] PreviewImage { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
        public bool SystemTemplate { get; set; }
    
        public virtual ICollection<TemplateAttachment> TemplateAttachments { get; set; }
    }
}
