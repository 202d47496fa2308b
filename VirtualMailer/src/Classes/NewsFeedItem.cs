/*
 * Plain data holder for one news feed entry, with no behavior of its own.
 */
using System;

namespace VirtualMailer.Classes
{
    public class NewsFeedItem
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public string Type { get; set; }
    }
}
