/*
 * Holds one attachment of a template as raw bytes with a file name and content ID, linked to its
 * template by TemplateID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VirtualMailer
{
    [Serializable]
    public class TemplateAttachment
{
    public int ID { get; set; }
    public int TemplateID { get; set; }
    public string FileName { get; set; }
    public byte[] Content { get; set; }
    public string ContentID { get; set; }
    public virtual Template Template { get; set; }
}
}
