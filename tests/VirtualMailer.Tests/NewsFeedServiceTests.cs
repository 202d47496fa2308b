/*
 * Serves a two-item JSON feed once from an HttpListener on loopback, fetches it with
 * NewsFeedService.FetchLatestAsync, and checks the parsed items. It then checks
 * ShouldDisplayStartupPopup, which returns true only when the feed has an item newer than the date
 * it is given, and which puts the newest date into updatedOn.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using VirtualMailer.Classes;
using VirtualMailer.Services;
using Xunit;

namespace VirtualMailer.Tests
{
    // The feed is served on loopback at the address App.config's NewsFeedUrl gives in place of Constants.NewsFeedUrl.
    public class NewsFeedServiceTests
    {
        private const string Feed = "{\"items\":[" +
            "{\"id\":1,\"date\":\"2026-11-02T09:00:00\",\"title\":\"Older\",\"summary\":\"<p>a</p>\",\"type\":\"News\"}," +
            "{\"id\":2,\"date\":\"2026-12-01T09:00:00\",\"title\":\"Newest\",\"summary\":\"<p>b</p>\",\"type\":\"Release\"}]}";

        [Fact]
        public async Task FetchesTheFeedAndShowsItOnlyWhenItHasANewerItem()
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:18437/api/feed/");
                listener.Start();
                // Only the first request is answered; any path other than the feed's gets "{}".
                Task serve = listener.GetContextAsync().ContinueWith(t =>
                {
                    byte[] body = Encoding.UTF8.GetBytes(t.Result.Request.Url.AbsolutePath == "/api/feed/newsfeed.json" ? Feed : "{}");
                    t.Result.Response.OutputStream.Write(body, 0, body.Length);
                    t.Result.Response.Close();
                });

                NewsFeed feed = await NewsFeedService.FetchLatestAsync();
                // Awaiting the handler makes any exception it threw fail the test.
                await serve;

                Assert.Equal(new[] { "Older", "Newest" }, feed.Items.ConvertAll(i => i.Title));
                Assert.Equal("Release", feed.Items[1].Type);

                DateTime newest = new DateTime(2026, 12, 1, 9, 0, 0);
                // Last seen on 2 Nov, with the newest item on 1 Dec, so the popup shows and
                // updatedOn becomes 1 Dec.
                Assert.True(NewsFeedService.ShouldDisplayStartupPopup(feed, new DateTime(2026, 11, 2, 9, 0, 0), out DateTime updatedOn));
                Assert.Equal(newest, updatedOn);
                // The same date as the newest item is not newer, so the popup stays hidden.
                Assert.False(NewsFeedService.ShouldDisplayStartupPopup(feed, newest, out updatedOn));
                Assert.Equal(newest, updatedOn);
                // An empty feed shows nothing, even against DateTime.MinValue.
                Assert.False(NewsFeedService.ShouldDisplayStartupPopup(new NewsFeed(), DateTime.MinValue, out _));
            }
        }
    }
}
