/*
 * Row for a stored diagram: name, principal_id, diagram_id, an optional version and a binary
 * definition.
 */
namespace VirtualMailer
{
    using System;
    
    public class sysdiagram
    {
        public string name { get; set; }
        public int principal_id { get; set; }
        public int diagram_id { get; set; }
        public Nullable<int> version { get; set; }
        public byte[] definition { get; set; }
    }
}
