/*
 * Groups public constants: a version number in int and string form, an HTTP data id, numbered news
 * field ids, and a separator and maximum counts for news category and reference lists.
 */
namespace GALSATO.MarketServer.Core
{
    public class MTFields
    {
        public const int VMT_VERSION_NO = 201;
        /// <summary>
        /// Must stay textually equal to VMT_VERSION_NO, since nothing here derives one from the
        /// other.
        /// </summary>
        public const string VMT_VERSION_NO_STR = "201";

        public const int VMT_HTTP_DATA = 1;

        public const int VMT_NEWS_SOURCEID = 1;
        public const int VMT_NEWS_DATE = 2;
        public const int VMT_NEWS_TIME = 3;
        public const int VMT_NEWS_HEADLINE = 5;
        public const int VMT_NEWS_CATEGORIES = 6;
        public const int VMT_NEWS_REFERENCES = 7;
        public const int VMT_NEWS_PERMISSION = 8;
        public const int VMT_NEWS_STORYBODY = 9;
        public const int VMT_NEWS_PRIORITY = 10;
        public const int VMT_NEWS_STORY_ID = 11;

        public const int VMT_NEWS_LANGUAGE = 40;
        public const int VMT_NEWS_PROVIDER = 41;

        public const int VMT_NEWS_MATCH_COUNT = 30;
        public const int VMT_NEWS_NEXT_PACKET = 31;
        public const int VMT_NEWS_START_OFFSET = 32;

        /// <summary>
        /// Separator char for category lists; the 64 below is the cap given to both category and
        /// reference counts.
        /// </summary>
        public const char VMT_NEWS_CATEGORY_SEPERATOR = ',';
        public const int VMT_NEWS_CATEGORY_MAXCOUNT = 64;
        public const int VMT_NEWS_REFERENCE_MAXCOUNT = 64;

    }
}
