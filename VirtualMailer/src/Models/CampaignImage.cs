namespace VirtualMailer.Models {
    /// <summary>
    /// An inline image embedded into a campaign's HTML body. Stored once on the
    /// campaign and referenced from the body by its Content-ID
    /// (src="cid:...").
    ///
    /// Images travel with the campaign, not the pass: in the editor, the
    /// previewed pass, every test send, and every real send to a contact all
    /// read the SAME campaign-level set. Unlike unsubscribe links or tracking
    /// URLs (recomputed per recipient), an embedded image is literally the
    /// same bytes for every recipient, so there is nothing per-recipient to
    /// resolve.
    /// </summary>
    public class CampaignImage {

        /// <summary>
        /// Surrogate key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Campaign this image belongs to.
        /// </summary>
        public int CampaignID { get; set; }

        /// <summary>
        /// Original file name as chosen (for display/reference only).
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Raw image bytes.
        /// </summary>
        public byte[] Content { get; set; }

        /// <summary>
        /// Content-ID token - unique WITHIN the campaign only. The body
        /// references it as src="cid:&lt;ContentID&gt;".
        /// </summary>
        public string ContentID { get; set; }
    }
}
