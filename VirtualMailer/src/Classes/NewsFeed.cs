using System.Collections.Generic;

namespace VirtualMailer.Classes
{
    /// <summary>
    /// The news feed as published in JSON: {"items": [{"id", "date", "title", "summary", "type"}]}.
    /// </summary>
    public class NewsFeed
    {
        public List<NewsFeedItem> Items { get; set; } = new List<NewsFeedItem>();
    }
}
