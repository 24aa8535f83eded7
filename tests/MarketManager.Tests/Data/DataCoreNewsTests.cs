/*
 * Exercises the news server end to end: each test writes story XML files under news/ and asks for
 * them through NewsServerBase, either as a keyword search whose id list lands in SearchCache or as
 * one story fetched by StoryCache.GetNews with a callback. Results come asynchronously, so each
 * check first polls with DataCoreFixture.Wait until the awaited value is non-null.
 */
using System;
using System.Linq;
using MarketManager.Data.News;
using MarketManager.Tests.Core;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void ANewsSearchFindsTheStoriesOfItsKeywordAndTheStoryArrivesThroughTheNewsServer()
        {
            // Two stories of today; only one speaks of sales (Absatz). A story too old for the
            // search's period stays out as well.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            CoreFolders.Write(f.Data, "news/1.xml", Story("N1", today + "T09:00:00", "BMW steigert Absatz", "Der Absatz stieg um 5 Prozent."));
            CoreFolders.Write(f.Data, "news/2.xml", Story("N2", today + "T10:00:00", "SAP im Plus", "Die Aktie gewinnt."));
            // Sixty days back puts this story outside the search's period, so its Absatz headline
            // must not become a hit.
            CoreFolders.Write(f.Data, "news/3.xml", Story("N3", DateTime.Now.AddDays(-60).ToString("yyyy-MM-dd") + "T10:00:00", "Absatz alt", "Alter Absatz."));
            NewsServerBase news = f.DataCore.NewsServer;
            NewsSearchParameters search = NewsSearchParameters.Empty;
            search.Keywords.Value = "Absatz";
            object consumer = new object();
            news.Request(consumer, search);
            NewsId[] ids = null;
            // The probe returns ids only once the cache holds a non-empty list for this search's
            // id; the captured out variable then keeps that list for the asserts below.
            Assert.NotNull(DataCoreFixture.Wait(() => news.SearchCache.TryGetValue(search.SearchId, out ids) && ids.Length > 0 ? ids : null));
            Assert.Equal(new[] { "N1" }, ids.Select(i => i.StoryId).ToArray());
            Assert.Equal("BMW steigert Absatz", ids[0].Headline);

            MarketManager.Data.News.News story = null;
            bool isSync;
            news.StoryCache.GetNews("N1", (sender, e) => story = e.News, out isSync);
            Assert.NotNull(DataCoreFixture.Wait(() => story));
            Assert.Equal("Der Absatz stieg um 5 Prozent.", story.Body);
            // Release is paired with the Request above through the same consumer object.
            news.Release(consumer, search);
        }

        [Fact]
        public void ACallbackOfGetNewsHearsOnlyTheStoryItAskedFor()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            CoreFolders.Write(f.Data, "news/4.xml", Story("N4", today + "T11:00:00", "Dow im Plus", "Der Dow steigt."));
            CoreFolders.Write(f.Data, "news/5.xml", Story("N5", today + "T12:00:00", "Gold fest", "Gold steigt."));
            System.Collections.Generic.List<string> first = new System.Collections.Generic.List<string>(), second = new System.Collections.Generic.List<string>();
            bool isSync;
            // Each callback records into its own list under a lock, since deliveries may come on a
            // thread other than the test's.
            f.DataCore.NewsServer.StoryCache.GetNews("N4", (sender, e) => { lock (first) first.Add(e.News.StoryId); }, out isSync);
            f.DataCore.NewsServer.StoryCache.GetNews("N5", (sender, e) => { lock (second) second.Add(e.News.StoryId); }, out isSync);
            Assert.NotNull(DataCoreFixture.Wait(() => first.Count > 0 && second.Count > 0 ? first : null));
            // Once both stories have arrived, the half-second pause gives any callback time to
            // receive the story meant for the other one before the lists are checked.
            System.Threading.Thread.Sleep(500);
            lock (first) Assert.Equal(new[] { "N4" }, first.ToArray());
            lock (second) Assert.Equal(new[] { "N5" }, second.ToArray());
        }

        private static string Story(string id, string date, string headline, string text)
        {
            // Values are concatenated unescaped, so headlines and texts passed here must not hold
            // XML markup characters such as < or &.
            return "<element><newsid>" + id + "</newsid><date>" + date + "</date><provider>dpa</provider><language>de</language>" +
                   "<headline>" + headline + "</headline><text>" + text + "</text></element>";
        }
    }
}
