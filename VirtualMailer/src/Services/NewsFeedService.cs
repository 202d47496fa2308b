using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VirtualMailer.Classes;
using VirtualMailer.Helpers;

namespace VirtualMailer.Services
{
    /// <summary>
    /// Reads the news feed and decides whether the startup popup shows it.
    /// </summary>
    internal static class NewsFeedService
    {
        /// <summary>
        /// Constants.NewsFeedUrl, unless the appSettings entry "NewsFeedUrl" names another address.
        /// </summary>
        private static string FeedUrl => ConfigurationManager.AppSettings["NewsFeedUrl"] ?? Constants.NewsFeedUrl;

        /// <summary>
        /// Throws when the feed cannot be fetched or read; callers log it.
        /// </summary>
        internal static async Task<NewsFeed> FetchLatestAsync()
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                string json = await client.GetStringAsync(FeedUrl);
                return JsonConvert.DeserializeObject<NewsFeed>(json) ?? new NewsFeed();
            }
        }

        /// <summary>
        /// True when the feed holds an item newer than lastUpdated, the newest item the popup has
        /// shown; updatedOn is then that newer date, else lastUpdated.
        /// </summary>
        internal static bool ShouldDisplayStartupPopup(NewsFeed feed, DateTime lastUpdated, out DateTime updatedOn)
        {
            DateTime newest = feed?.Items?.Count > 0 ? feed.Items.Max(item => item.Date) : DateTime.MinValue;
            updatedOn = newest > lastUpdated ? newest : lastUpdated;
            return newest > lastUpdated;
        }
    }
}
