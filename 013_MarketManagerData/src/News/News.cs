/*
 * Wraps a news record as a news item whose body comes from the record's text. It also builds a
 * fixed internal-error item whose provider, headline and body come from translated strings.
 */
using System;
using GALSATO.MarketServer.MSASubscriber.News;
using MarketManager.Core;

namespace MarketManager.Data.News
{
    public class News : NewsId
    {
        private NewsRecord newsRecord;
        private string body = string.Empty;

        /// <summary>
        /// The body is read from the record's Text once here, and Body returns that copy.
        /// </summary>
        internal News(NewsRecord newsRecord)
            : base(newsRecord)
        {
            this.newsRecord = newsRecord;
            body = this.newsRecord.Text;
        }

        internal News() { }

        public string Body
        {
            get { return this.body; }
        }

        internal NewsRecord NewsRecord
        {
            get { return this.newsRecord; }
        }
        /// <summary>
        /// Fills the inherited fields directly, with high priority, the current local time and
        /// empty arrays instead of null. NewsRecord stays null for this item.
        /// </summary>
        internal static News GetErrorMessageNews()
        {
            News newsMessage = new News
            {
                storyId = NewsId.INTERNAL_ERROR_MESSAGE_STORY_ID,
                timeStamp = DateTime.Now,
                provider = AppUtils.Translations["MMF_ERROR_PROVIDER"],
                headline = AppUtils.Translations["MMF_INTERNAL_ERROR_MESSAGE_HEADLINE"],
                priority = NewsId.NewsPriority.High,
                body = AppUtils.Translations["MMF_INTERNAL_ERROR_MESSAGE_BODY"],
                categories = new string[0],
                references = new string[0],
                providerCodes = new string[0]
            };


            return newsMessage;
        }
    }
}
